/*
 * Reads a DrawingML graphic element from a DOCX reader context and hands the content of
 * graphicData to a reader chosen by element name. Each loop checks the current name from method_19
 * and passes anything it does not handle to vmethod_0 before continuing. The first recognised name
 * decides the result, and null means nothing matched. All readers share the context's
 * AttributeReader, so each step continues from wherever the previous call left the reader.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class DrawingShapeReader
{
  private readonly DocxReaderContext context;

  private DrawingShapeReader(DocxReaderContext context) => this.context = context;

  internal static ShapeBase Parse(DocxReaderContext context)
  {
    return new DrawingShapeReader(context).ReadGraphic();
  }

  private ShapeBase ReadGraphic()
  {
    // Only a graphicData name inside graphic produces a result; every other name is given to
    // vmethod_0.
    while (this.GetReader().method_0("graphic"))
    {
      if ("graphicData" == this.GetReader().method_19())
        return this.ReadGraphicData();
      this.GetReader().vmethod_0();
    }
    return null;
  }

  private ShapeBase ReadGraphicData()
  {
    while (this.GetReader().method_9())
    {
      switch (this.GetReader().method_19())
      {
        case "uri":
          break;
      }
    }
    // Unrecognised names, and a null name, fall through to vmethod_0 and the loop continues.
    while (this.GetReader().method_0("graphicData"))
    {
      string name = this.GetReader().method_19();
      if (name != null)
      {
        // The lookup table is built on first use and kept in a shared static field, so later calls
        // reuse it.
        if (ParagraphAttributeTables.dictionary_17 == null)
          ParagraphAttributeTables.dictionary_17 = new Dictionary<string, int>(11)
          {
            {
              "lockedCanvas",
              0
            },
            {
              "wpc",
              1
            },
            {
              "pic",
              2
            },
            {
              "chart",
              3
            },
            {
              "relIds",
              4
            },
            {
              "wsp",
              5
            },
            {
              "sp",
              6
            },
            {
              "wgp",
              7
            },
            {
              "grpSp",
              8
            },
            {
              "contentPart",
              9
            },
            {
              "AlternateContent",
              10
            }
          };
        int num;
        if (ParagraphAttributeTables.dictionary_17.TryGetValue(name, out num))
        {
          // Some names share a reader: lockedCanvas and wpc go to one, wsp and sp to another, and
          // wgp and grpSp to a third. AlternateContent is handled locally.
          switch (num)
          {
            case 0:
            case 1:
              return PictureShapeReader.smethod_6(this.context);
            case 2:
              return CanvasShapeReader.smethod_6(this.context);
            case 3:
              return ChartShapeReader.smethod_6(this.context);
            case 4:
              return DiagramShapeLoader.LoadDiagramShape(this.context);
            case 5:
            case 6:
              return WordArtShapeReader.smethod_6(this.context);
            case 7:
            case 8:
              return PictureShapeReader.smethod_7(this.context);
            case 9:
              return ContentPartReader.smethod_6(this.context);
            case 10:
              return this.ReadAlternateContent();
          }
        }
      }
      this.GetReader().vmethod_0();
    }
    return null;
  }

  /// <summary>
  /// Returns the shape from the last Choice seen, because each Choice overwrites the previous
  /// result. Fallback is always passed to vmethod_0, so null is returned when no Choice yields a
  /// shape.
  /// </summary>
  private Shape ReadAlternateContent()
  {
    Shape shape = null;
    while (this.GetReader().method_0("AlternateContent"))
    {
      switch (this.GetReader().method_19())
      {
        case "Choice":
          shape = this.ReadChoice();
          continue;
        case "Fallback":
          this.GetReader().vmethod_0();
          continue;
        default:
          this.GetReader().vmethod_0();
          continue;
      }
    }
    return shape;
  }

  private Shape ReadChoice()
  {
    // The current element's own name bounds the loop, so only contentPart within this Choice
    // produces a shape.
    string name = this.GetReader().method_19();
    while (this.GetReader().method_0(name))
    {
      if ("contentPart" == this.GetReader().method_19())
        return ContentPartReader.smethod_6(this.context);
      this.GetReader().vmethod_0();
    }
    return null;
  }

  private AttributeReader GetReader() => this.context.imethod_3();
}
