/*
 * Reads an embedded text resource into a ShapeCollectionIndex, one entry per line. The index is
 * built once, on the first GetShapeTypes call, under double-checked locking and then cached.
 */
using System.IO;

internal sealed class ShapeTypeTable
{
    private ShapeTypeTable()
    {
    }

    private static readonly object syncRoot = new object();

    private static readonly object secondarySyncRoot = new object();

    private static ShapeCollectionIndex LoadShapeTypes()
    {
        using (Stream inputStream = ResourceLoader.smethod_1("Aspose.Words.Resources.ShapeTypes.txt"))
        {
            var reader = new StreamReader(inputStream);
            try
            {
                var items = new ShapeCollectionIndex(220);
                // Keys start at -2, so the first line is stored under -2, the second under -1 and
                // the third under 0.
                var currentKey = -2;
                var valueString = reader.ReadLine();
                while (valueString != null)
                {
                    items.method_0(currentKey, valueString);
                    currentKey += 1;
                    valueString = reader.ReadLine();
                }
                return items;
            }
            finally
            {
                reader.Dispose();
            }
        }
    }

    /// <summary>
    /// Volatile, so the unlocked null check sees either null or the fully loaded index.
    /// </summary>
    private static volatile ShapeCollectionIndex shapeTypes;

    private static ShapeCollectionIndex GetShapeTypes()
    {
        if (shapeTypes == null)
        {
            var locked = false;
            object item = null;
            try
            {
                // The ref flag lets the finally block release the monitor only if it was acquired.
                System.Threading.Monitor.Enter(item = syncRoot, ref locked);
                if (shapeTypes == null)
                {
                    shapeTypes = LoadShapeTypes();
                }
            }
            finally
            {
                if (locked) System.Threading.Monitor.Exit(item);
            }
        }
        return shapeTypes;
    }

    private static readonly ShapeCollectionIndex additionalShapeTypes = new ShapeCollectionIndex();
}
