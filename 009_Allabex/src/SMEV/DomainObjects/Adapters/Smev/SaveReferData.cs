/*
 * Plain data holder, marked for binary and JSON serialization, with three codes, a user id, links
 * to insert and delete, and a reset flag.
 */
using Allabex.Core.Serialization.Json;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.DomainObjects.Adapters.Smev
{
    [Serializable]
    [JsonSerializable]
    public class SaveReferData
    {
        public string ObjCode { get; set; }

        public string PropCode { get; set; }

        public string DictCode { get; set; }

        public int UserId { get; set; }

        /// <summary>
        /// Neither link list has an initializer, so each stays null until a caller or deserializer
        /// sets it.
        /// </summary>
        public List<string> InsLinks { get; set; }

        public List<string> DelLinks { get; set; }

        public bool Reset { get; set; }
    }
}
