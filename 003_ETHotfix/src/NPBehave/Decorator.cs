/*
 * Keeps a decorator's one child and, after handling the root and composite-stop calls itself,
 * passes each down to that child, so nested decorators reach the wrapped node.
 */
namespace NPBehave
{
    /// <summary>
    /// A container with exactly one child, the decoratee.
    /// </summary>
    public abstract class Decorator : Container
    {
        protected readonly Node Decoratee;

        public Decorator(string name, Node decoratee) : base(name)
        {
            this.Decoratee = decoratee;
            // Links the child back to this decorator so its end reaches ChildStopped here.
            this.Decoratee.SetParent(this);
        }

        public override void SetRoot(Root rootNode)
        {
            base.SetRoot(rootNode);
            Decoratee.SetRoot(rootNode);
        }

        public override void ParentCompositeStopped(Composite composite)
        {
            base.ParentCompositeStopped(composite);
            Decoratee.ParentCompositeStopped(composite);
        }
    }
}
