using System;
using System.Linq;

/* 
 * Target Attribute
 * 
 * This attribute tags the member variable so that it is assigned to the 
 * corresponding Protobuf (AnalysisDataType) message.
 * 
 * Arguments
 * 
 * Name
 * 
 *  It specified the variable name to be assigned to. 
 *  
 *  If it is null, then the variable name is used by default.
 *  
 *  The name must not be qualified so only specify as simple variable name. 
 *  Also if the target message is included in the other message, then 
 *  supply it in Path argument.
 *  
 *  
 * Path
 * 
 *  If the target variable is contained in the sub-message of the top-level
 *  AnalysisDataType message, then this argument specifies the path to the sub-message.
 *  
 *  For examle, if the target message is like the following:
 *  
 *  Machine {
 *      Cpu {
 *          Type
 *      }
 *  }
 *  
 *  Then you choose either of the following annotaions:
 *  
 *  [Target("Type", "Machine.Cpu")]
 *  public Traceable<string> _cpuType = new("");
 *  
 *  or 
 *  
 *  [Target(null, "Machine.Cpu")]
 *  public Traceable<string> Type = new("");
 *  
 */

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// AllowMultiple lets one field feed several targets; each attribute adds its own entry to the
    /// target list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | 
                    AttributeTargets.Property, 
                    AllowMultiple = true)]
    public class TargetAttribute : Attribute
    {
        internal
        String? OverriddenName;

        internal
        String? Path;

        public
        TargetAttribute
        (
            String? Name = null, 
            String? Path = null
        )
        {
            if (Name != null)
            {
                // A name is trimmed, and one that is empty or dotted is rejected, because nesting
                // must go through Path and the lookup matches a single field name only.
                Name = Name.Trim();
                if (Name == String.Empty || Name.Contains("."))
                {
                    throw new ArgumentException("TargetAttribute: invalid value for parameter Name");
                }
            }

            if (Path != null)
            {
                Path = Path.Trim();
                // A blank path counts as no path, so the target is looked up on the top-level
                // message.
                if (Path == String.Empty)
                {
                    Path = null;
                }
            }

            OverriddenName = Name;
            this.Path = Path;
        }
    }
}
