using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using FluentValidation;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Validations
{
    /// <summary>
    /// Checks device fields. FluentValidation runs every rule, so all failures are reported
    /// together.
    /// </summary>
    public class DeviceProfileValidation : AbstractValidator<DeviceProfile>
    {
        /// <summary>
        /// This method defines all the validations which needs to be performed on the DeviceProfile object.
        /// </summary>
        public DeviceProfileValidation()
        {
            RuleFor(devProf => devProf.ServiceTag).NotEmpty().WithMessage("Required ST property is either missing, null or empty.");
            RuleFor(devProf => devProf.DeviceActiveID).NotEmpty().WithMessage("Required DAID property is either missing, null or empty.");
            RuleFor(devProf => devProf.Manufacturer).NotEmpty().WithMessage("Required MFA property is either missing, null or empty.");
            RuleFor(devProf => devProf.Model).NotEmpty().WithMessage("Required MDL property is either missing, null or empty.");
            // A null OsProfile fails here, and the rules on its child members are skipped by
            // their When conditions, so no null-reference error is thrown.
            RuleFor(devProf => devProf.OsProfile).NotNull().WithMessage("Required OS property is either missing, null or empty.");
            RuleFor(devProf => devProf.OsProfile.OobeDate).NotEmpty().WithMessage("Required OBD property is either missing, null or empty.").When(devProf => devProf.OsProfile != null);
            RuleFor(devProf => devProf.OsProfile.OsVersion).NotEmpty().WithMessage("Required OSV property is either missing, null or empty.").When(devProf => devProf.OsProfile != null);
            // Zero is accepted; only a negative GeoId fails, even though the message says missing.
            RuleFor(devProf => devProf.OsProfile.GeoId).GreaterThanOrEqualTo(0).WithMessage("Required GEO property is either missing, null or empty.").When(devProf => devProf.OsProfile != null);
            RuleFor(devProf => devProf.OsProfile.ReleaseId).NotEmpty().WithMessage("Required ReleaseId property is either missing, null or empty.").When(devProf => devProf.OsProfile != null);
        }
    }
}
