#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  public sealed partial class IdentifyControllerData {
    public static partial class Types {
      public sealed partial class VendorSpecificInfo {
        public static partial class Types {
          public sealed partial class CustomizedControllerData {
            public static partial class Types {
              public enum NominalFormFactor {
                [pbr::OriginalName("NOMINAL_FORM_FACTOR_NOT_REPORTED")] NotReported = 0,
                [pbr::OriginalName("NOMINAL_FORM_FACTOR_25INCH_NOMINAL_FORM_FACTOR")] _25InchNominalFormFactor = 1,
                [pbr::OriginalName("NOMINAL_FORM_FACTOR_M2")] M2 = 2,
                [pbr::OriginalName("NOMINAL_FORM_FACTOR_HHHL")] Hhhl = 3,
              }
            }
          }
        }
      }
    }
  }

}

#endregion Designer generated code
