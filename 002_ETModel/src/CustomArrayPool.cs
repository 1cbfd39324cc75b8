/*
 * Provides a shared array pool for T that caches a fixed number of arrays per size bucket and
 * creates each bucket only when it is first used. Rent picks the bucket for the requested length
 * and, under a lock on the pool, takes an array from that bucket or from a larger one, allocating
 * a fresh array when all of them are empty. Return puts an array back into its bucket, and drops
 * it when the bucket is full or the index is out of range. Resize grows an array by renting,
 * copying and returning the old one.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading;

namespace ETModel
{
    /// <summary>
    /// 临时数组池
    /// </summary>
    public sealed class CustomArrayPool<T>: ArrayPool<T>
    {
	    #region 单例模式
	    private static CustomArrayPool<T> s_Instance;

	    public static CustomArrayPool<T> Instance
	    {
		    get
		    {
			    // CompareExchange installs only the first instance; if threads race, the extra
			    // instances are discarded and every caller reads the one that won.
			    return Volatile.Read(ref s_Instance) ?? EnsureCreated();
		    }
	    }

	    private static CustomArrayPool<T> EnsureCreated()
	    {
		    Interlocked.CompareExchange(ref s_Instance, new CustomArrayPool<T>(), null);

		    return s_Instance;
	    }
	    
	    /// <summary>
	    /// The default limits are a maximum length of 1024*1024 and 64 arrays per bucket.
	    /// </summary>
	    private CustomArrayPool(): this(1024 * 1024, 64)
	    {
		    
	    }
	    #endregion
	    
	    #region 被频繁调用的数组池
	    /// <summary>
	    /// A bit set of bucket indexes already created; it is checked before Add so the dictionary
	    /// never gets a duplicate key.
	    /// </summary>
	    private int m_Bucket;
	    private readonly Dictionary<int, Bucket> m_Buckets = new Dictionary<int, Bucket>();
	    
	    /// <summary>
	    /// Only bucket indexes below this value are pooled.
	    /// </summary>
	    private readonly int m_MaxBucketIndex;
	    private readonly int m_MaxBucketSize;
	    private sealed class Bucket
	    {
		    internal readonly int m_BufferLength;
		    private readonly T[][] m_Buffers;
		    /// <summary>
		    /// Counts the arrays currently handed out. Slots below m_Index are empty, and slots
		    /// from m_Index up may hold cached arrays.
		    /// </summary>
		    private int m_Index;

		    internal Bucket(int bufferLength, int numberOfBuffers)
		    {
			    m_Buffers = new T[numberOfBuffers][];
			    m_BufferLength = bufferLength;
		    }

		    /// <summary>
		    /// Returns null once every slot has been handed out, which makes the outer Rent try a
		    /// larger bucket. With 64 slots, the 65th Rent without a Return gives null. An empty
		    /// slot instead gets a new array of m_BufferLength.
		    /// </summary>
		    internal T[] Rent()
		    {
			    T[][] buffers = m_Buffers;
			    T[] buffer = null;
			    bool allocateBuffer = false;
			    
			    if (m_Index < buffers.Length)
			    {
				    buffer = buffers[m_Index];
				    buffers[m_Index++] = null;
				    allocateBuffer = buffer == null;
			    }

			    if (allocateBuffer)
			    {
				    buffer = new T[m_BufferLength];
			    }

			    return buffer;
		    }

		    internal void Return(T[] array)
		    {
			    // A wrong length throws. When m_Index is 0 every slot is already full, so the
			    // array is simply dropped.
			    if (array.Length != this.m_BufferLength)
			    {
				    throw new ArgumentException("BufferNotFromPool", nameof(array));
			    }

			    if (this.m_Index != 0)
			    {
				    this.m_Buffers[--this.m_Index] = array;    
			    }
		    }
	    }

	    private CustomArrayPool(int maxArrayLength, int maxArraysPerBucket)
	    {
		    // Clamps the length: 2,000,000 becomes 1048576, and 2 becomes sizeof(int), which is 4.
		    if (maxArrayLength > 1024 * 1024)
		    {
			    maxArrayLength = 1024 * 1024;
		    }
		    else if (maxArrayLength < sizeof(int))
		    {
			    maxArrayLength = sizeof(int);
		    }

		    this.m_MaxBucketIndex = ArrayPoolUtil.SelectBucketIndex(maxArrayLength);
		    this.m_MaxBucketSize = maxArraysPerBucket;
	    }

	    private void EnsureBucket(int index)
	    {
		    if (!BitsHelper.CheckBit(m_Bucket, index))
		    {
			    BitsHelper.SetBit(ref m_Bucket, index, true);
			    this.m_Buckets.Add(index, new Bucket(ArrayPoolUtil.GetMaxSizeForBucket(index), this.m_MaxBucketSize));
		    }
	    }
	    #endregion
	    
	    #region Public方法
	    
	    /// <summary>
        /// 按照期望扩展数组容量
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="array">原数组大小</param>
        /// <param name="length">期望扩展到的容量</param>
        /// <exception cref="ArgumentNullException">null 传入空数组是非法行为</exception>
        public void Resize(ref T[] array, int length)
        {
            if (array == null)
            {
                throw new ArgumentNullException("Resize传入的数组array为空");
            }

            // A non-positive length means doubling: a length of 0 becomes 1, and 8 becomes 16.
            if (length <= 0)
            {
                length = array.Length;
                if (length == 0)
                {
                    length = 1;
                }
                else
                {
                    length *= 2;
                }
            }

            // An explicit length below array.Length can make Array.Copy throw, because the rented
            // array may be shorter than the source.
            T[] rent = Rent(length);
            if (array.Length != 0)
            {
                Array.Copy(array, 0, rent, 0, array.Length);
                // The old array, when its length is a bucket size, is cleared and pooled, so
                // callers must drop any other reference to it.
                if (array.Length == ArrayPoolUtil.GetMaxSizeForBucket(ArrayPoolUtil.SelectBucketIndex(array.Length)))
                {
                    Return(array, true);
                }
            }

            // Through ref, the caller's variable now points to the rented array.
            array = rent;
        }

        /// <summary>
        /// The result may be longer than minimumLength, because it can come from a larger bucket.
        /// </summary>
        public override T[] Rent(int minimumLength)
        {
            if (minimumLength < 0)
                throw new ArgumentOutOfRangeException(nameof(minimumLength));
            else if (minimumLength == 0)
                return Array.Empty<T>();

            T[] buffer = null;

            int index = ArrayPoolUtil.SelectBucketIndex(minimumLength);

            // If the index is below the used number of buckets, one of them may have an item.
            if (index < m_MaxBucketIndex)
            {
	            lock (this)
	            {
		            // Searching upward lets a larger cached array serve the request when its own
		            // bucket is used up.
		            for (int i = index; i < m_MaxBucketIndex; i++)
		            {
			            EnsureBucket(i);
			            buffer = m_Buckets[i].Rent();
			            if (buffer != null)
			            {
				            return buffer;
			            }
		            }
	            }
				
		        // Every bucket from index up is exhausted. The loop already created bucket index,
		        // so the new array takes that bucket's exact length and can be returned to it
		        // later.
		        buffer = new T[m_Buckets[index].m_BufferLength];
            }
			
			else
			{   // This is to large for our pool, create an uncached array.
                buffer = new T[minimumLength];
			}

			return buffer;
        }

        /// <summary>
        /// Arrays at or above m_MaxBucketIndex are silently ignored, and Bucket.Return throws for
        /// any length that is not exactly its bucket's size.
        /// </summary>
        public override void Return(T[] array, bool clearArray = false)
        {
	        if (array == null)
	        {
		        throw new ArgumentNullException(nameof(array));
	        }
	        
	        if (array.Length == 0)
	        {
		        return;
	        }

	        int index = ArrayPoolUtil.SelectBucketIndex(array.Length);
	        
	        if (index < m_MaxBucketIndex)
	        { 
		        if (clearArray)
		        {
                    // Clearing happens outside the lock, so the lock is held only for the bucket
                    // update.
                    Array.Clear(array, 0, array.Length);
                }
                lock (this)
                {
	                EnsureBucket(index);
	                m_Buckets[index].Return(array);
                }
    
	        } 
        }
        
        #endregion
    }
}
