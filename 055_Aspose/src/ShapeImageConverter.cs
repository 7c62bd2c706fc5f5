using System;
using System.Text;

internal sealed class ShapeImageConverter
{
    private Aspose.Words.Drawing.Shape resultShape;

    public ShapeImageConverter()
    {

    }

    internal Aspose.Words.Drawing.Shape ConvertShape(Aspose.Words.Drawing.Shape sourceShape, SaveContext saveContext)
    {
        ShapeNode shapeNode = (ShapeNode)sourceShape.GetShapeNode();
        // Shapes with text or drawing content saved to HTML, MHTML or EPUB go to the fallback
        // factory.
        if (RequiresFallback(shapeNode, saveContext))
        {
            return (Aspose.Words.Drawing.Shape)ShapeFallbackFactory.CreateFallback(sourceShape, saveContext);
        }
        // The properties are deep-cloned, so the picture shape can change them without touching
        // the source shape.
        ShapeProperties2 metafilePicProperties = (ShapeProperties2)sourceShape.GetShapeProperties().DeepClone();
        resultShape = new Aspose.Words.Drawing.Shape(sourceShape.Document);
        resultShape.SetShapeProperties(metafilePicProperties);
        resultShape.SetShapeType(Aspose.Words.Drawing.ShapeType.Image);
        if (resultShape != null)
        {
            resultShape.SetRunProperties((RunProperties)sourceShape.GetRunProperties().DeepClone());
            // This runs after the cloned properties are attached, because it reads and writes
            // them.
            AdjustCropScale();
        }
        if (sourceShape.ImageData.HasImageData())
        {
            try
            {
                // A conversion failure puts a placeholder image in place instead of ending the
                // save.
                resultShape.ImageData.ImageBytes = ImageBytesProcessor.Convert(sourceShape.ImageData.ImageBytes);
            }
            catch (Exception)
            {
                resultShape.ImageData.ImageBytes = BitmapReader.GetPlaceholderImage();
            }
        }
        if (resultShape.ImageData.IsLink)
        {
            byte[] bytes = resultShape.ImageData.GetLinkedImageBytes();
            // A failure here is only reported as a warning.
            TrySetLinkedImage(resultShape, bytes, saveContext.Document.WarningCallback);
        }
        return resultShape;
    }

    private bool RequiresFallback(ShapeNode shapeNode, SaveContext saveContext)
    {
        Aspose.Words.SaveFormat saveFormat = saveContext.GetSaveFormat();
        // Other formats never use the fallback.
        if (saveFormat != Aspose.Words.SaveFormat.Html && saveFormat != Aspose.Words.SaveFormat.Mhtml && saveFormat != Aspose.Words.SaveFormat.Epub)
        {
            return false;
        }
        bool flag = shapeNode.GetTextFrame() != null && shapeNode.GetTextFrame().GetCount() > 0;
        bool flag2 = shapeNode.GetDrawingObject() != null && shapeNode.GetDrawingObject().GetContent().GetItems().Count > 0;
        if (!flag)
        {
            return flag2;
        }
        return true;
    }

    private void AdjustCropScale()
    {
        // Only shapes that keep their aspect ratio are rescaled.
        if ((bool)resultShape.GetShapeProperties().GetProperty(ShapePropertyId.PreserveAspectRatio))
        {
            ShapeProperties2 metafilePicProperties = resultShape.GetShapeProperties();
            double num, num2, num3, num4;
            int num5 = (int)metafilePicProperties.GetProperty(ShapePropertyId.CropBottom);
            int num6 = (int)metafilePicProperties.GetProperty(ShapePropertyId.CropLeft);
            int num7 = (int)metafilePicProperties.GetProperty(ShapePropertyId.CropRight);
            int num8 = (int)metafilePicProperties.GetProperty(ShapePropertyId.CropTop);
            double num9 = (double)metafilePicProperties.GetProperty(ShapePropertyId.ImageWidth);
            double num10 = (double)metafilePicProperties.GetProperty(ShapePropertyId.ImageHeight);
            num = resultShape.Width;
            num2 = resultShape.Height;
            // Example: width 100 over image width 200 gives 2, and height 100 over image height
            // 100 gives 1. The larger ratio wins, so height becomes 100 * 1/2 = 50.
            num3 = ComputeScale(num, num9, num6, num7);
            num4 = ComputeScale(num2, num10, num8, num5);
            if (num3 > num4)
            {
                num2 *= num4 / num3;
            }
            else
            {
                num *= num3 / num4;
            }
            metafilePicProperties.SetProperty(ShapePropertyId.ScaledWidth, num);
            metafilePicProperties.SetProperty(ShapePropertyId.ScaledHeight, num2);
        }
    }

    private static double ComputeScale(double size, double imageSize, int cropStart, int cropEnd)
    {
        // Both crops are added, and when the sum is positive the size is divided by the visible
        // fraction, so the scale compares the visible part of the image with the size.
        double num = UnitConverter2.FixedToDouble(cropStart) + UnitConverter2.FixedToDouble(cropEnd);
        if (num > 0.0)
        {
            size /= 1.0 - num;
        }
        double num2 = 0.0;
        // A zero or negative size gives a scale of 0.
        if (size > 0.0)
        {
            num2 = imageSize / size;
        }
        return num2;
    }

    private static void TrySetLinkedImage(Aspose.Words.Drawing.Shape shape, byte[] bytes, Aspose.Words.IWarningCallback warningCallback)
    {
        try
        {
            // Null bytes leave the image unchanged.
            if (bytes != null)
            {
                shape.ImageData.ImageBytes = bytes;
            }
        }
        catch (Exception ex)
        {
            string str = string.Format(
                "Some of DrawingML shape can not set image data loaded from specified link. {0}: {1}", 
                "Detail message", 
                ex.Message
            );

            WarningReporter.Warn(warningCallback, Aspose.Words.WarningType.MinorFormattingLossCategory, Aspose.Words.WarningSource.DrawingML, str);
        }
    }
}
