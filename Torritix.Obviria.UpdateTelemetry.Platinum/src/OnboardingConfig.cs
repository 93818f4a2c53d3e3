/*
 * Settings holder for credentials, an endpoint URL, and file-limit and folder values;
 * PlatinumConfiguration copies only the first three.
 */
using System;

namespace Torritix.Obviria.UpdateTelemetry.Platinum
{
    public class OnboardingConfig
    {
        public String ApiKey { get; set; }
        public String Secret { get; set; }
        public String SecurityApiUrl { get; set; }
        public long FileSizeLimitInBytes { get; set; }
        public int RetainedFileCountLimit { get; set; }
        public String FolderPath { get; set; }
    }
}
