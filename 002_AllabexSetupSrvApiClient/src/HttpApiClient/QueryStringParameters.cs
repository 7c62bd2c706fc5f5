/*
 * Collects query parameters in a NameValueCollection and yields them grouped by name, one
 * QueryStringParameter per key with all of that key's values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;

namespace Allabex.SetupSrv.ApiClient.HttpApiClient
{
    public class QueryStringParameters : IEnumerable<QueryStringParameter>
    {
        /// <summary>
        /// The default NameValueCollection compares keys without regard to case, so "Id" and "id"
        /// are grouped together.
        /// </summary>
        private readonly NameValueCollection _queryString;

        public QueryStringParameters()
        {
            _queryString = new NameValueCollection();
        }

        /// <summary>
        /// Formats with the invariant culture, so 1.5 is always "1.5" and never "1,5".
        /// </summary>
        public void Add(string name, IFormattable value)
        {
            if (value == null) return;
            Add(name, value.ToString(null, CultureInfo.InvariantCulture));
        }

        public void Add(string name, string value)
        {
            // Null values are dropped silently, so the name is not added at all.
            if (value == null) return;
            _queryString.Add(name, value);
        }

        public IEnumerator<QueryStringParameter> GetEnumerator()
        {
            return _queryString.AllKeys.Select(k => new QueryStringParameter(k, _queryString.GetValues(k))).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
