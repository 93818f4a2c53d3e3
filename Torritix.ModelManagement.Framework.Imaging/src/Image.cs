/*
 * Loads PNG, JPEG or WebP images through SkiaSharp and keeps them as a flat, row-major array of
 * three-byte Rgb pixels plus width, height and a byte size. Loading decodes to an SKImage,
 * converts it to an Rgb888x SKBitmap (copying when the decoded color type differs), and then drops
 * the fourth byte of each four-byte pixel. Resize and GetBitmap work in the other direction: they
 * rebuild a four-byte buffer, pin it, and hand it to a new SKBitmap that releases the pin when
 * Skia frees the pixels. For JSON, RgbConverter packs each pixel into a single integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Torritix.ModelManagement.Framework.Utilities;
using Newtonsoft.Json;
using SkiaSharp;

namespace Torritix.ModelManagement.Framework.Imaging;

public sealed record Image
{
  private readonly int _width;
  private readonly int _height;
  /// <summary>
  /// Byte count of the four-byte-per-pixel buffer rather than the pixel count; a 10x2 image gives
  /// 80.
  /// </summary>
  private readonly int _size;
  /// <summary>
  /// Matched case-insensitively, and only by the path overload of Load.
  /// </summary>
  private static string[] _supportedExtensions = [".png", ".jpg", ".webp"];

  [JsonProperty("Data")]
  private readonly Rgb[] _data;

  #region Properties

  [JsonProperty("Width")]
  public int Width
  {
    get => _width;
    private init { _width = value; }
  }

  [JsonProperty("Height")]
  public int Height
  {
    get => _height;
    private init { _height = value; }
  }

  [JsonProperty("Size")]
  public int Size
  {
    get => _size;
    private init { _size = value; }
  }
  #endregion

  #region Constructors

  /// <summary>
  /// Newtonsoft matches these parameters to the Data, Width, Height and Size property names.
  /// </summary>
  [JsonConstructor]
  private Image(Rgb[] data, int width, int height, int size)
  {
    _data = data;
    Width = width;
    Height = height;
    Size = size;
  }

  #endregion

  #region Static methods

  public static Image Load(string filePath)
  {
    // Rejects the path before any decoding; the byte-array overload has no extension check and
    // depends only on the decoder.
    if (!_supportedExtensions.Any(x => filePath.EndsWith(x, StringComparison.OrdinalIgnoreCase)))
    {
      throw new NotSupportedException("Unsupported image format");
    }

    using var bitmap = GetCorrectEncodingBitmap(filePath);
    return new Image(RgbFromBytes(bitmap.GetPixelSpan(), bitmap.Width, bitmap.Height), bitmap.Width, bitmap.Height,
      bitmap.Width * bitmap.Height * bitmap.BytesPerPixel);
  }

  public static Image Load(byte[] fileData)
  {
    using var bitmap = GetCorrectEncodingBitmap(fileData);
    return new Image(RgbFromBytes(bitmap.GetPixelSpan(), bitmap.Width, bitmap.Height), bitmap.Width, bitmap.Height,
      bitmap.Width * bitmap.Height * bitmap.BytesPerPixel);
  }

  private static SKBitmap GetCorrectEncodingBitmap(byte[] fileData)
  {
    using var image = SKImage.FromEncodedData(fileData) ??
                      throw new InvalidOperationException("Unable to load an image from bytes");
    return GetCorrectEncodingBitmap(image);
  }

  private static SKBitmap GetCorrectEncodingBitmap(string filePath)
  {
    using var image = SKImage.FromEncodedData(filePath) ??
                      throw new InvalidOperationException("Unable to load an image from " + filePath);
    return GetCorrectEncodingBitmap(image);
  }

  /// <summary>
  /// Returns an Rgb888x bitmap as-is; any other color type is copied into a new Rgb888x bitmap and
  /// the original is disposed.
  /// </summary>
  private static SKBitmap GetCorrectEncodingBitmap(SKImage image)
  {
    var bitmap = SKBitmap.FromImage(image);
    if (bitmap.ColorType == SKColorType.Rgb888x)
    {
      return bitmap;
    }
    
    if (!bitmap.CanCopyTo(SKColorType.Rgb888x))
    {
      throw new ArgumentException("Only RGB images are supported", nameof(image));
    }

    SKBitmap? convertedBitmap = null;
    // The callback disposes the converted bitmap on the exception path; Disable runs only after a
    // successful copy, so the caller receives a live bitmap.
    using var cancellation = new Disposable(() => convertedBitmap?.Dispose());

    using (bitmap)
    {
      var newImageInfo = new SKImageInfo(bitmap.Width, bitmap.Height, SKColorType.Rgb888x);
      convertedBitmap = new SKBitmap(newImageInfo);
      if (!bitmap.CopyTo(convertedBitmap, SKColorType.Rgb888x))
      {
        throw new InvalidOperationException("Failed to convert image to RGB format");
      }

      cancellation.Disable();
      return convertedBitmap;
    }
  }

  #endregion

  #region Public methods

  /// <summary>
  /// Row y covers indices Width*y through Width*y+Width-1; with width 4, row 2 is elements 8 to 11.
  /// </summary>
  public ReadOnlySpan<Rgb> GetRowSpan(int y)
  {
    if (y < 0 || y >= Height)
    {
      throw new ArgumentOutOfRangeException(nameof(y));
    }

    return _data.AsSpan().Slice(Width * y, Width);
  }

  public Image Resize(int newWidth, int newHeight)
  {
    var imageInfo = new SKImageInfo(newWidth, newHeight, SKColorType.Rgb888x);

    using var inputBitmap = GetBitmap(_data, Width, Height);

    // Resampling uses the default sampling options; Size then comes from imageInfo.BytesSize,
    // which is newWidth*newHeight*4 for Rgb888x.
    using var outputBitmap = inputBitmap.Resize(imageInfo, SKSamplingOptions.Default);

    return new Image(RgbFromBytes(outputBitmap.GetPixelSpan(), outputBitmap.Width, outputBitmap.Height),
      outputBitmap.Width, outputBitmap.Height, imageInfo.BytesSize);
  }

  /// <summary>
  /// Size is not compared, and neither is it hashed below, so the two methods stay consistent.
  /// </summary>
  public bool Equals(Image? other)
  {
    if (other is null)
    {
      return false;
    }

    return _data.SequenceEqual(other._data) && Width == other.Width && Height == other.Height;
  }

  /// <summary>
  /// Adds every channel of every pixel, so the cost grows with the image area.
  /// </summary>
  public override int GetHashCode()
  {
    var hash = new HashCode();
    foreach (var pixel in _data)
    {
      hash.Add(pixel.R);
      hash.Add(pixel.G);
      hash.Add(pixel.B);
    }

    hash.Add(Width);
    hash.Add(Height);
    return hash.ToHashCode();
  }

  #endregion

  #region Private methods

  /// <summary>
  /// Expects four bytes per pixel with no row padding, keeping the first three as R, G and B; the
  /// bytes 10,20,30,255 become Rgb(10,20,30).
  /// </summary>
  private static Rgb[] RgbFromBytes(ReadOnlySpan<byte> data, int width, int height)
  {
    unsafe
    {
      fixed (byte* p = &data.GetPinnableReference())
      {
        var imageData = new Rgb[width * height];
        for (int j = 0, i = 0; j < data.Length; j += 4, i++)
        {
          imageData[i] = new Rgb
          {
            R = p[j],
            G = p[j + 1],
            B = p[j + 2]
          };
        }

        return imageData;
      }
    }
  }

  /// <summary>
  /// Expands each pixel back to four bytes, with 0xFF in the unused fourth byte, to match Rgb888x
  /// row bytes of width*4.
  /// </summary>
  private static SKBitmap GetBitmap(ReadOnlySpan<Rgb> data, int width, int height)
  {
    byte[] rgbData;
    unsafe
    {
      fixed (Rgb* p = &data.GetPinnableReference())
      {
        rgbData = new byte[width * height * 4];
        for (int i = 0, j = 0; i < rgbData.Length; i += 4, j++)
        {
          rgbData[i] = p[j].R;
          rgbData[i + 1] = p[j].G;
          rgbData[i + 2] = p[j].B;
          rgbData[i + 3] = 0xFF; // add alpha values
        }
      }
    }

    // Pinning keeps the managed buffer at a fixed address for Skia; the release callback frees the
    // handle once the bitmap drops its pixels.
    var handle = GCHandle.Alloc(rgbData, GCHandleType.Pinned);
    var imageInfo = new SKImageInfo(width, height, SKColorType.Rgb888x);
    var output = new SKBitmap(imageInfo);
    output.InstallPixels(imageInfo, handle.AddrOfPinnedObject(), imageInfo.RowBytes,
      (nint _, object _) => handle.Free());
    return output;
  }

  /// <summary>
  /// Builds a new bitmap on every call, and the caller is responsible for disposing it.
  /// </summary>
  public SKBitmap GetBitmap()
  {
    return GetBitmap(_data, Width, Height);
  }
  #endregion
}

[JsonConverter(typeof(RgbConverter))]
public readonly struct Rgb
{
  public required byte R { get; init; }
  public required byte G { get; init; }
  public required byte B { get; init; }
}

internal class RgbConverter : JsonConverter<Rgb>
{
  public override Rgb ReadJson(JsonReader reader, Type objectType, Rgb existingValue, bool hasExistingValue,
    JsonSerializer serializer)
  {
    // Newtonsoft reads integers as long. R=200 writes a negative int, but after sign extension,
    // shifting and the byte cast, 200 comes back.
    var value = (long)reader.Value!;
    return new Rgb { R = (byte)(value >> 24), G = (byte)(value >> 16), B = (byte)(value >> 8) };
  }

  public override void WriteJson(JsonWriter writer, Rgb value, JsonSerializer serializer)
  {
    // R occupies bits 24-31, G bits 16-23 and B bits 8-15, with the low byte zero; R=1, G=2, B=3
    // writes 16909056.
    int rgb = value.R << 24 | value.G << 16 | value.B << 8 | 0;
    writer.WriteValue(rgb);
  }
}
