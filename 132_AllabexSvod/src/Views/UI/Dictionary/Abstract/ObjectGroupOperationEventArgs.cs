namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// An operation the user asks for on a group of objects: its code and its additional parameters.
    /// </summary>
    public class ObjectGroupOperationEventArgs : EventArgs
    {
        public ObjectGroupOperationEventArgs()
        {
        }

        /// <summary>
        /// An operation of the object the model works on.
        /// </summary>
        public ObjectGroupOperationEventArgs(object model)
        {
            Model = model;
        }

        public object Model { get; }

        public string OperationCode { get; set; }

        public Dictionary<string, object> Additional { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// The additional parameter <paramref name="key"/> as <typeparamref name="T"/>; default when it is not there or of another type.
        /// </summary>
        public T GetAdditional<T>(string key)
        {
            return Additional != null && Additional.TryGetValue(key, out object value) && value is T typed ? typed : default(T);
        }
    }
}
