/*
 * Builds sample inputs from fixed TestData members. The image and the audio clip are wrapped as
 * in-memory form uploads under the field name "file", and the same image is also given as Base64,
 * along with prompt strings and three encode strings.
 */
using System.Collections.Generic;
using static System.Runtime.InteropServices.JavaScript.JSType;

namespace Torritix.MMF.BraveLix.Server.Helpers
{
    public class TestDataHelper
    {
        /// <summary>
        /// Headers must be assigned before ContentType in the initializer, because FormFile stores
        /// the content type in Headers, which is null until it is set. The MemoryStream passes to
        /// the caller along with the form file.
        /// </summary>
        public IFormFile GetImageFile()
        {
            var bytes = Convert.FromBase64String(TestData.BaboonImage);
            return new FormFile(new MemoryStream(bytes),
                          0, bytes.Length, "file", "image.jpg")
            {
                Headers = new HeaderDictionary(),
                ContentType = "image/jpeg"
            };
        }

        public string GetBase64Image()
        {
            return TestData.BaboonImage;
        }

        public IFormFile GetAudioFile()
        {
            var bytes = Convert.FromBase64String(TestData.BatmanAudio);
            return new FormFile(new MemoryStream(bytes), 0, bytes.Length, "file", "audio.mp3")
            {
                Headers = new HeaderDictionary(),
                ContentType = "audio/mp3"
            };
        }

        public string GetSystemPrompt()
        {
            return TestData.SystemPrompt;
        }

        public string GetUserMessage()
        {
            return TestData.UserMessage;
        }

        public List<string> GetEncodeStrings()
        {
            // Each call returns a new list, always in the order 1, 2, 3.
            return new List<string> { TestData.Encode1, TestData.Encode2, TestData.Encode3 };
        }
    }
}
