/*
 * Combines several certificate constraints into one that passes only when each of them passes,
 * checking them in the given order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Helpers
{
    /// <summary>
    ///     Accepts any certificate chain that satisfies all the underlying <see
    ///     cref="IConstraints"/>.
    /// </summary>
    public class AllCertConstraint : IConstraints
    {
        private readonly List<IConstraints> _certConstraints;

        public AllCertConstraint(IEnumerable<IConstraints> certConstraints)
        {
            // The sequence is copied to a list once. An empty sequence is rejected so the combined
            // constraint never passes without checking anything.
            _certConstraints = certConstraints?.ToList() ??
                               throw new ArgumentNullException(nameof(certConstraints));
            if (!_certConstraints.Any())
                throw new ArgumentOutOfRangeException(nameof(certConstraints));
        }

        public bool Verify(IValidationInfo info)
        {
            foreach (var certConstraint in _certConstraints)
            {
                // Stops at the first failing constraint, so later ones are not evaluated.
                if (!certConstraint.Verify(info))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
