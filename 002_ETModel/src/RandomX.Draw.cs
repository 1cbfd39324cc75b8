using System;
using System.Collections.Generic;

namespace ETModel
{
    public partial class RandomX
    {
        /// <summary>
        /// Adds count different items of source to result, in the order drawn; all of them when
        /// count is at least source.Count.
        /// </summary>
        public void SelectItems<T>(IList<T> source, int count, List<T> result)
        {
            this.SelectItems(source, count, result, item => item);
        }

        private void SelectItems<T, TResult>(IList<T> source, int count, List<TResult> result, Func<T, TResult> converter)
        {
            var length = source.Count;
            count = Math.Min(count, length);
            // Small sources draw their indices on the stack, larger ones from the pooled arrays.
            if (length <= SmartArrayAllocThreshold)
            {
                Span<int> indices = stackalloc int[length];
                IntArray.InitArray(indices);
                this.Draw(indices, length, count);
                for (int i = 0; i < count; i++)
                    result.Add(converter(source[indices[i]]));
            }
            else
            {
                var indices = IntArray.Get(length);
                this.Draw(indices, length, count);
                for (int i = 0; i < count; i++)
                    result.Add(converter(source[indices[i]]));
                IntArray.Recycle(indices);
            }
        }

        /// <summary>
        /// Fills the first n slots of result with n different indices of 0..m-1, in the order drawn.
        /// </summary>
        private void SelectNFromM(int m, int n, int[] result)
        {
            var indices = IntArray.Get(m);
            this.Draw(indices, m, n);
            Array.Copy(indices, result, n);
            IntArray.Recycle(indices);
        }

        /// <summary>
        /// Moves count different entries of the first length ones to the front, each drawn from
        /// those not yet drawn.
        /// </summary>
        private void Draw(Span<int> indices, int length, int count)
        {
            for (int i = 0; i < count; i++)
            {
                var j = i + this.Next(length - i);
                (indices[i], indices[j]) = (indices[j], indices[i]);
            }
        }
    }
}
