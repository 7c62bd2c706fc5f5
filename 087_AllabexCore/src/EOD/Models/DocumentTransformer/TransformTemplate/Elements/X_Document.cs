using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements
{
    /// <summary>
    /// A template element standing for a value of the document row: the column named by its
    /// "field" attribute, else the value of its first child element that stands for one.
    /// </summary>
    public class X_Document : TransformXContainer, ITransformActionRowLayer
    {
        const string ATTR_FIELD = "field";

        readonly DocNavigator m_field;

        public X_Document(XElement element)
            : base(element)
        {
            var field = Attribute(ATTR_FIELD);
            if (field != null)
                m_field = field.Value;
        }

        public virtual object[] GetValue(DataRow row, TransformStatus status)
        {
            if (m_field != null)
                return new[] { m_field.GetValue(row) };
            var child = Elements().OfType<ITransformActionRowLayer>().FirstOrDefault();
            return child == null ? null : child.GetValue(row, status);
        }

        public virtual void SetValue(DataRow row, object[] values, TransformStatus status)
        {
            if (m_field != null)
            {
                m_field.SetValue(row, values == null || values.Length == 0 ? null : values[0]);
                return;
            }
            var child = Elements().OfType<ITransformActionRowLayer>().FirstOrDefault();
            if (child != null)
                child.SetValue(row, values, status);
        }
    }
}
