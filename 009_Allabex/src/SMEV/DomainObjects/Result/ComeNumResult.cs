/*
 * Result of registering an application. Initialize accepts an int, a Guid, a numeric or Guid
 * string, or a DataSet, and turns it into Num; a DataSet also supplies Link.
 */
using System;
using Allabex.Smev.Utils.Utils;

namespace Allabex.Smev.DomainObjects.Result
{
    /// <summary>
    /// Классы возвращаемых объектов
    /// </summary>	
    [Serializable]
    public class ComeNumResult : BaseResult, IComeNumResult
    {
        private int _link;
        private object _num;

        public int Link
        {
            get { return _link; }
            set { _link = value; }
        }

        public object Num
        {
            get { return _num; }
            set { _num = value; }
        }

        public override void Initialize(object obj)
        {
            if (obj is int)
            {
                this.Num = ObjectUtils.To<int>(obj);
            }
            if (obj is Guid)
            {
                this.Num = (Guid) obj;
            }
            if (obj is string)
            {
                int result;
                // A positive integer string becomes an int Num. Anything else is parsed as a Guid,
                // so text that is neither makes new Guid throw a FormatException out of
                // Initialize.
                if (Int32.TryParse((string)obj, out result) && result > 0)
                {
                    this.Num = result;
                }
                else
                {
                    this.Num = new Guid((string)obj);
                }
                
            }

            if (obj is System.Data.DataSet)
            {
                // Num and Link are taken from the NUM and LINK cells that
                // DataSetUtils.GetCellValue returns for positions 0, 0.
                this.Num = DataSetUtils.GetCellValue((System.Data.DataSet)obj, 0, 0, "NUM");
                this.Link = ObjectUtils.To<int>(DataSetUtils.GetCellValue((System.Data.DataSet)obj, 0, 0, "LINK"));
            }

            // Called last, so a passed Exception is recorded and any other value clears Exception.
            base.Initialize(obj);
        }
    }
}
