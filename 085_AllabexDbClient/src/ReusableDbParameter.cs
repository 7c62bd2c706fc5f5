using System.Data;
using System.Data.Common;

namespace Allabex.DbClient
{
    /// <summary>
    /// A parameter that can be passed to any number of commands one after another. A provider
    /// parameter belongs to one command at a time; this wrapper keeps the provider parameter in
    /// <see cref="DbParameter"/>, lends it to each command while it runs, and shows its values
    /// (output values included) through its own properties.
    /// </summary>
    public class ReusableDbParameter : DbParameter
    {
        /// <summary>
        /// Wraps the given provider parameter.
        /// </summary>
        public ReusableDbParameter(DbParameter dbParameter)
        {
            DbParameter = dbParameter;
        }

        /// <summary>
        /// The provider parameter that is added to the commands.
        /// </summary>
        public DbParameter DbParameter { get; }

        public override DbType DbType
        {
            get => DbParameter.DbType;
            set => DbParameter.DbType = value;
        }

        public override ParameterDirection Direction
        {
            get => DbParameter.Direction;
            set => DbParameter.Direction = value;
        }

        public override bool IsNullable
        {
            get => DbParameter.IsNullable;
            set => DbParameter.IsNullable = value;
        }

        public override string ParameterName
        {
            get => DbParameter.ParameterName;
            set => DbParameter.ParameterName = value;
        }

        public override int Size
        {
            get => DbParameter.Size;
            set => DbParameter.Size = value;
        }

        public override byte Precision
        {
            get => DbParameter.Precision;
            set => DbParameter.Precision = value;
        }

        public override byte Scale
        {
            get => DbParameter.Scale;
            set => DbParameter.Scale = value;
        }

        public override string SourceColumn
        {
            get => DbParameter.SourceColumn;
            set => DbParameter.SourceColumn = value;
        }

        public override bool SourceColumnNullMapping
        {
            get => DbParameter.SourceColumnNullMapping;
            set => DbParameter.SourceColumnNullMapping = value;
        }

        public override object Value
        {
            get => DbParameter.Value;
            set => DbParameter.Value = value;
        }

        public override void ResetDbType()
        {
            DbParameter.ResetDbType();
        }
    }
}
