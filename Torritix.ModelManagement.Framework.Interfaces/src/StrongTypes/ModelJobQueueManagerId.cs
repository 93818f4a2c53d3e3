using System;
using Vogen;

namespace Torritix.ModelManagement.Framework.Interfaces.StrongTypes
{
    [ValueObject<Guid>(conversions: Conversions.NewtonsoftJson)]
    public readonly partial struct ModelJobQueueManagerId
    {
        /// <summary>Creates a new instance of <see cref="ModelJobQueueManagerId"/>.</summary>
        /// <returns></returns>
        public static ModelJobQueueManagerId New() => From(Guid.NewGuid());
    }
}
