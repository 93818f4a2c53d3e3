/*
 * Each getter returns a BitArray and matches one PaidRequest member by name. The request codes 'W'
 * through '[' plus 0x5C run consecutively from 0x57 to 0x5C.
 */
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum PaidRequest
    {
        TestResults             = 'W',
        TestsBlocked            = 'X',
        TestsSupported          = 'Y',
        TestsResultsHistory     = 'Z',
        FeaturesSupported       = '[',
        FeaturesStatus          = 0x5c
    }

    public interface IPaid
    {
        BitArray GetTestsResults();
        BitArray GetTestsBlocked();
        BitArray GetTestsSupported();
        BitArray GetTestsResultsHistory();
        BitArray GetFeaturesSupported();
        BitArray GetFeaturesStatus();
    }
}
