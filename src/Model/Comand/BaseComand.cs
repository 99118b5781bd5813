/*
 * Base for commands that start work in Execute and report that it finished through EndComand.
 */
namespace Assets.Scripts.Model.Comand
{
    public abstract class BaseComand
    {
        public abstract bool IsExecuting { get; protected set; }
        public abstract void Execute();
        protected abstract void EndComand();
    }
}
