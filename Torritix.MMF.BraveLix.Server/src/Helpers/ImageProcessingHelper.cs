/*
 * Turns model output held as float arrays into images, encodes images as PNG Base64 text, and
 * turns Base64 strings or uploaded form files into framework Image objects. Float values map from
 * 0–1 to bytes by multiplying by 255 and clamping. Every file-based load follows one path: write
 * the input to a GUID-named .png in the system temp folder through the file service, load it with
 * Image.Load, then delete the temp file in a finally block, so it is removed whether loading
 * succeeds or fails. The batch methods run those steps one input at a time.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using SkiaSharp;
using Torritix.MMF.BraveLix.Server.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Helpers
{
    public class ImageProcessingHelper : IImageProcessingHelper
    {
        private readonly IFileService _FileService;
        private readonly ILogger<ImageProcessingHelper> _Log;

        /// <summary>
        /// Both dependencies are required, so a null fails at construction rather than at first
        /// use.
        /// </summary>
        public ImageProcessingHelper(IFileService fileService, ILogger<ImageProcessingHelper> logger)
        {
            _FileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _Log = logger ?? throw new ArgumentNullException(nameof(logger));
        }
        /// <summary>
        /// Expects a planar array of three consecutive planes, each width*height floats long, so it
        /// needs at least 3*width*height elements. The first plane lands in byte offset+2 of each
        /// pixel, which for Format24bppRgb (stored in memory as blue, green, red) is the red byte,
        /// and the third plane lands in the blue byte. The caller owns the returned Bitmap and must
        /// dispose it.
        /// </summary>
        [SupportedOSPlatform("windows")]
        public Bitmap ConvertFloatArrayToBitmap(float[] floatArray, int width, int height)
        {
            // Create a Bitmap with the specified dimensions and format
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);

            // Lock the bits of the Bitmap for editing
            BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                                                    ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);

            // Rows are written in parallel, and each iteration touches only its own row's bytes,
            // so no two threads write the same memory.
            unsafe
            {
                // Pointer to the first pixel in the Bitmap data
                byte* pixelPtr = (byte*)bitmapData.Scan0;

                // Stride is the number of bytes in a row of the Bitmap data
                int stride = bitmapData.Stride;

                // Total number of elements per channel
                int elementsPerChannel = width * height;

                // Parallelize the outer loop for speed
                Parallel.For(0, height, y =>
                {
                    // Rows start at y*stride, not y*width*3, because GDI+ pads each row to a
                    // multiple of four bytes: width 5 gives 15 data bytes but a stride of 16.
                    for (int x = 0; x < width; x++)
                    {
                        // Index for each channel within the float array
                        int destinationOffset = y * stride + x * 3;
                        // For width 4 and height 2, each plane holds 8 floats, so pixel (1,1) has
                        // sourceIndex 5 and reads floats 5, 13 and 21.
                        int sourceIndex = y * width + x;

                        // Float values for red, green, and blue
                        float blue = floatArray[sourceIndex];
                        float green = floatArray[elementsPerChannel + sourceIndex];
                        float red = floatArray[2 * elementsPerChannel + sourceIndex];

                        // Convert float values to byte and clamp between 0 and 255
                        pixelPtr[destinationOffset + 2] = (byte)Math.Clamp(blue * 255, 0, 255);    // Red
                        // The byte cast truncates after clamping: 0.5 becomes 127.5 and then 127,
                        // anything below 0 becomes 0, and anything above 1 becomes 255.
                        pixelPtr[destinationOffset + 1] = (byte)Math.Clamp(green * 255, 0, 255);  // Green
                        pixelPtr[destinationOffset] = (byte)Math.Clamp(red * 255, 0, 255);        // Blue
                    }
                });
            }

            // Unlock the bits of the Bitmap
            bitmap.UnlockBits(bitmapData);

            return bitmap;
        }

        /// <summary>
        /// Unlike the Bitmap version, this expects interleaved data: three floats per pixel, with
        /// pixel (x,y) starting at (y*width+x)*3, so at least 3*width*height elements. Returns null
        /// when Skia rejects the pixel buffer. Otherwise the caller owns the SKBitmap, and
        /// disposing it unpins the buffer through the release delegate.
        /// </summary>
        public SKBitmap? ConvertFloatArrayToSKBitmap(float[] floatArray, int width, int height)
        {
            // Declare uint array to hold the RGBA values
            var pixelValues = new uint[width * height];

            // Image will be full opacity
            var alphaShifted = (uint)255 << 24;

            // Parallelize the outer loop for speed
            Parallel.For(0, height, y =>
            {
                // rowStart indexes the interleaved float array, three values per pixel, while
                // rowFlatStart indexes the output, one uint per pixel.
                var rowStart = y * width * 3;
                var rowFlatStart = y * width;

                for (var x = 0; x < width; x++)
                {
                    // Convert float values to byte and clamp between 0 and 255
                    var blue = (byte)Math.Clamp(floatArray[rowStart + x * 3] * 255, 0, 255);
                    var green = (byte)Math.Clamp(floatArray[rowStart + x * 3 + 1] * 255, 0, 255);
                    var red = (byte)Math.Clamp(floatArray[rowStart + x * 3 + 2] * 255, 0, 255);

                    // Element 0 goes in the low byte, element 1 in bits 8–15, element 2 in bits
                    // 16–23, and 255 in the top byte. On a little-endian machine the low byte
                    // comes first in memory, and Rgba8888 reads it as red. So floats (1, 0, 0)
                    // give 0xFF0000FF, stored as bytes FF 00 00 FF: opaque red.
                    var colorIndex = rowFlatStart + x;

                    // Bit shifting is done to address the little endian ordering of the uint array
                    pixelValues[colorIndex] = blue + ((uint)green << 8) + ((uint)red << 16)
                        + alphaShifted;
                }
            });

            // Pin the uint array so the garbage collector doesn't move it around to manage memory
            var pinnedHandle = GCHandle.Alloc(pixelValues, GCHandleType.Pinned);

            // Create an image info object that holds data about the contents of the buffer
            SKImageInfo imageInfo = new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);

            // Call the .NET and C++ associated with it to install the pixels. A release delegate is supplied to release the buffer after SKBitmap object is disposed
            IntPtr pixels = pinnedHandle.AddrOfPinnedObject();
            // Rgba8888 uses 4 bytes per pixel, so rowBytes is width*4 (2048 for width 512), which
            // matches the uint array's rows with no padding. Premultiplied alpha needs no
            // conversion because every pixel has alpha 255, where premultiplied and straight
            // values are equal.
            int rowBytes = imageInfo.RowBytes;

            var bitmap = new SKBitmap();
            // The release delegate frees the pinned handle when Skia releases the pixels, so the
            // array stays pinned while the bitmap uses it.
            var release = bitmap.InstallPixels(imageInfo, pixels, rowBytes,
                (address, context) =>
                   {
                       pinnedHandle.Free();
                   });

            // InstallPixels returns false when Skia does not accept the buffer; the empty bitmap
            // is then disposed and null returned.
            if (release)
            {
                return bitmap;
            }

            bitmap.Dispose();
            return null;
        }

        /// <summary>
        /// Encodes as PNG and returns its Base64 text. Any failure returns an empty string instead
        /// of throwing, so callers must treat an empty result as failure.
        /// </summary>
        public static string ConvertToBase64(SKBitmap bitmap)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    bitmap.Encode(ms, SKEncodedImageFormat.Png, 100);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public string ConvertToBase64Image(Torritix.ModelManagement.Framework.Imaging.Image resultImage)
        {
            // The bitmap from GetBitmap is disposed once it is encoded; the returned string does
            // not depend on it.
            using (var bitmap = resultImage.GetBitmap())
            {
                return ConvertToBase64(bitmap);
            }
            
        }

        /// <summary>
        /// The defaults assume a 512 by 512 interleaved image, which is 786,432 floats. A null
        /// bitmap is allowed inside using and is reported as an empty string, the same result as an
        /// encoding failure.
        /// </summary>
        public string ConvertToBase64Image(float[] resultImage, int width = 512, int height = 512)
        {
            using (var bitmap = ConvertFloatArrayToSKBitmap(resultImage, width, height))
            {
                if (bitmap is null)
                {
                    return string.Empty;
                }

                return ConvertToBase64(bitmap);
            }

        }

        

        /// <summary>
        /// A new GUID names each file, so concurrent calls get distinct paths. Returns whatever the
        /// file service's write gives back, which the batch methods below use as the file path.
        /// </summary>
        public async Task<string> CreateImageFileAsync(string base64Image, CancellationToken cancellationToken)
        {
            string tempInputFile = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.png");
           
            try
            {
                var bytes = Convert.FromBase64String(base64Image);
                return await _FileService.WriteToFileAsync(tempInputFile, bytes);
            }
            catch (FormatException ex)
            {
                // Bad Base64 becomes an ArgumentException. The general handler below does not
                // catch it, because the catch clauses of one try do not catch each other's throws.
                _Log.LogError(ex, "Invalid Base64 image provided.");
                throw new ArgumentException("Invalid Base64 image provided.", ex);
            }
            catch (Exception ex) 
            {
                // Any other failure, such as a write error, is logged and wrapped, keeping the
                // original as the inner exception.
                _Log.LogError(ex, "Unable to create file from Base64 image");
                throw new Exception("Unable to create file from Base64 image", ex);
            }  
            
        }

        public async Task<string> CreateImageFileAsync(IFormFile image, CancellationToken cancellationToken)
        {
            string tempInputFile = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.png");
            
            try
            {
                // The stream from the file service is disposed before the path is returned, so the
                // file is closed by the time a caller loads it.
                await using (FileStream fileStream = await _FileService.SaveFileToPathAsync(image, tempInputFile))
                {
                    return tempInputFile;
                }
            }
            catch (Exception ex)
            {
                var msg = "Unable to create file";
                _Log.LogError(ex, msg);
                throw new Exception(msg, ex);
            }
            
        }

        public Torritix.ModelManagement.Framework.Imaging.Image CreateCCImage(string filePath, CancellationToken cancellationToken)
        {
            try
            {
                return Torritix.ModelManagement.Framework.Imaging.Image.Load(filePath);
            }
            catch (Exception ex)
            {
                // Load failures are logged and rethrown wrapped, keeping the original as the inner
                // exception.
                _Log.LogError(ex, "Unable to load image");
                throw new Exception("Unable to load image", ex);
            }
        }

        /// <summary>
        /// Stops at the first failing input: the error is logged and rethrown, and images already
        /// loaded are dropped. On success the array follows input order.
        /// </summary>
        public async Task<Torritix.ModelManagement.Framework.Imaging.Image[]> CreateCCImagesAsync(List<string> base64Images, CancellationToken cancellationToken)
        {
            var images = new List<Torritix.ModelManagement.Framework.Imaging.Image>();
            
            foreach (var base64Image in base64Images)
            {
                var filePath = string.Empty;
                try
                {
                    filePath = await CreateImageFileAsync(base64Image, cancellationToken);
                    images.Add(CreateCCImage(filePath, cancellationToken));
                }
                catch (Exception ex)
                {

                    _Log.LogError(ex, ex.Message);
                    throw;
                }
                finally 
                {
                    // filePath stays empty when writing the file threw, so deletion is skipped;
                    // otherwise the temp file is removed whether loading succeeded or not.
                    if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                    {
                        await _FileService.DeleteFileAsync(filePath);
                    }
                }
            }

            return images.ToArray();
        }

        /// <summary>
        /// Unlike the array version, a failing input is logged and skipped without adding an entry.
        /// The list can then be shorter than the input and positions can shift: inputs A, bad, C
        /// give [A, C].
        /// </summary>
        public async Task<List<Torritix.ModelManagement.Framework.Imaging.Image?>> CreateCCImagesListAsync(List<string> base64Images, CancellationToken cancellationToken)
        {
            var images = new List<Torritix.ModelManagement.Framework.Imaging.Image?>();

            foreach (var base64Image in base64Images)
            {
                var filePath = string.Empty;
                try
                {
                    filePath = await CreateImageFileAsync(base64Image, cancellationToken);
                    images.Add(CreateCCImage(filePath, cancellationToken));
                }
                catch (Exception ex)
                {

                    _Log.LogError(ex, ex.Message);   
                }
                finally
                {
                    if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                    {
                        await _FileService.DeleteFileAsync(filePath);
                    }
                }
            }
            return images;
        }

        /// <summary>
        /// There is no catch here, so errors from saving or loading propagate, while the finally
        /// block still removes the temp file.
        /// </summary>
        public async Task<Torritix.ModelManagement.Framework.Imaging.Image> CreateCCImageAsync(IFormFile image, CancellationToken cancellationToken)
        {
            var filePath = string.Empty;
            try
            {
                filePath = await CreateImageFileAsync(image, cancellationToken);
                return CreateCCImage(filePath, cancellationToken);
            }
            finally
            {
                // Ensure the temporary file is deleted after image creation
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    await _FileService.DeleteFileAsync(filePath);
                }
            }

        }

    }
}
