using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoViews.UIEditors;
using Allabex.Core.Utils.TypeConverters;
using Allabex.Meta.MonoViews.UIEditors;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 072's settings property handler: a property's editor and converter follow its data type; dictionary
    // references and AUTOMAT_ types (any case) take the reference converter and drop the value check.
    public class MetaPropertiesHandlerTests
    {
        [Theory]
        [InlineData("NUMERIC", typeof(NumericEditor), null, true)]
        [InlineData("VARCHAR", null, null, true)]
        [InlineData("REFER_01", typeof(ReferEditor2), typeof(ReferTypeConverter), false)]
        [InlineData("automat_eds", typeof(AutomatEditor), typeof(ReferTypeConverter), false)]
        public void EditorFollowsTheDataType(string dataType, System.Type editor, System.Type converter, bool check)
        {
            var property = new ObjProperty { DataType = dataType, Check = true };

            new PropertiesHandler().Handle(property);

            Assert.Equal(editor?.AssemblyQualifiedName, property.EditorTypeName);
            Assert.Equal(converter?.AssemblyQualifiedName, property.TypeName);
            Assert.Equal(check, property.Check);
        }
    }
}
