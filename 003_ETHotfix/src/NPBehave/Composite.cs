/*
 * Base for behaviour-tree nodes that own a fixed array of child nodes. The constructor sets this
 * node as each child's parent, SetRoot passes the root down to every child, and Stopped notifies
 * each child before the base stop logic runs.
 */
using NPBehave;


namespace NPBehave
{
    public abstract class Composite : Container
    {
        protected readonly Node[] Children;
       
        public Composite(string name, Node[] children) : base(name)
        {
            this.Children = children;
            
            // The assertion runs after the array is stored, so an empty array is reported here,
            // while a null array fails on Length.
            Log.AssertIsTrue(children.Length != 0, "Composite nodes (Selector, Sequence, Parallel) need at least one child!");

            foreach (Node c in this.Children)
            {
                c.SetParent(this);
            }
        }

        public override void SetRoot(Root rootNode)
        {
            base.SetRoot(rootNode);

            foreach (Node c in this.Children)
            {
                c.SetRoot(rootNode);
            }
        }

        protected override void Stopped(bool success)
        {
            foreach (Node c in this.Children)
            {
                c.ParentCompositeStopped(this);
            }
            base.Stopped(success);
        }

        /// <summary>
        /// Each concrete composite decides how to stop the children that rank below the given
        /// child.
        /// </summary>
        public abstract void StopLowerPriorityChildrenForChild(Node child, bool immediateRestart);
    }
}
