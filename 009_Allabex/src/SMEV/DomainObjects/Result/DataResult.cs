/*
 * Result that holds a DataSet. The constructor and Initialize store the passed object as Data when
 * it is a DataSet, and the base class records it as Exception when it is an exception.
 */
using System;
using System.Data;

namespace Allabex.Smev.DomainObjects.Result
{
    [System.Serializable]
    public class DataResult : BaseResult
    {

        public DataResult()
        {
        }

        public DataResult(object obj)
            : base(obj)
        {
            this.Data = obj as DataSet;
        }

        public override void Initialize(object obj)
        {
            // A value that is not a DataSet leaves any earlier Data in place.
            if (obj is DataSet)
            {
                this.Data = (DataSet)obj;
            }
            base.Initialize(obj);
        }

        private System.Data.DataSet data;
        /// <summary>
        /// Значение параметра
        /// </summary>
        public System.Data.DataSet Data { get { return data; } private set { data = value; } }
    }
}
