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
        /// Links of the objects the operation is for.
        /// </summary>
        public List<int> ObjectLinks { get; set; }

        /// <summary>
        /// Codes of the objects the operation is for.
        /// </summary>
        public List<string> ObjectCodes { get; set; }

        /// <summary>
        /// The additional parameter <paramref name="key"/> as <typeparamref name="T"/>; default when it is not there or of another type.
        /// </summary>
        public T GetAdditional<T>(string key)
        {
            return Additional != null && Additional.TryGetValue(key, out object value) && value is T typed ? typed : default(T);
        }

        /// <summary>
        /// The additional parameter <paramref name="key"/> as <typeparamref name="T"/>; <paramref name="defaultValue"/> when it is not there or of another type.
        /// </summary>
        public T GetAdditional<T>(string key, T defaultValue)
        {
            return Additional != null && Additional.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
        }

        /// <summary>
        /// Sets the additional parameter <paramref name="key"/>.
        /// </summary>
        public void SetAdditional(string key, object value)
        {
            if (Additional == null)
            {
                Additional = new Dictionary<string, object>();
            }

            Additional[key] = value;
        }

        /// <summary>The one value the operation gives back to its view as a whole (<see cref="SetAdditional(object)"/>; null: none).</summary>
        public object AdditionalValue { get; set; }

        /// <summary>
        /// Sets the one value the operation gives back to its view as a whole (e.g. the list it loaded for the view).
        /// </summary>
        public void SetAdditional(object value)
        {
            AdditionalValue = value;
        }
    }
}
