/*
 * Stands in for a discovery cache when no authority is configured: fetching or refreshing a
 * discovery document throws NotSupportedException, and only CacheDuration works, as a plain
 * property.
 */
using IdentityModel.Client;
using System;
using System.Threading.Tasks;

namespace Allabex.IdentityModel {
    public class NoopDiscoveryCache : IDiscoveryCache {
        /// <exception cref="NotSupportedException"></exception>
        public Task<DiscoveryDocumentResponse> GetAsync() {
            throw new NotSupportedException();
        }

        public void Refresh() {
            throw new NotSupportedException();
        }

        public TimeSpan CacheDuration { get; set; }
    }
}
