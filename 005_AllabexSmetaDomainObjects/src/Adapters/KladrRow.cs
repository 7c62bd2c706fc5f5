/*
 * A serializable value type holding one row's eight fields, each typed object so any column value
 * fits.
 */
using System;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    [Serializable]
    public struct KladrRow
    {
        public object Code;
        public object Name;
        public object Socr;
        public object Index;
        public object Gninmb;
        public object Uno;
        public object Ocatd;
        public object Korp;
    }


}
