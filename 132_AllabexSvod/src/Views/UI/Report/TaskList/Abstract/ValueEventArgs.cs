namespace Allabex.Svod.Views.UI.Report.TaskList.Abstract
{
    /// <summary>
    /// Data of the view's value request.
    /// </summary>
    public class ValueEventArgs : EventArgs
    {
        public ValueEventArgs()
        {
        }

        public ValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        /// <summary>
        /// The value as <typeparamref name="T"/>.
        /// </summary>
        public T GetValue<T>()
        {
            return (T)Value;
        }
    }
}
