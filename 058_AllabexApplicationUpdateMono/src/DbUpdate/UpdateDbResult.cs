/*
 * Serializable result of a database update: an UpdateDbResultCode, the exception if one occurred,
 * and the SqlScriptsContainer involved; all three keep their defaults until the caller sets them.
 */
namespace Allabex.ApplicationUpdate.Mono.DbUpdate
{
    using System;

    [Serializable]
    public class UpdateDbResult
    {
        UpdateDbResultCode _Code;
        System.Exception _Error;
        SqlScriptsContainer _scripts;

        public UpdateDbResult()
        { }

        public UpdateDbResultCode Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        public System.Exception Error
        {
            get { return _Error; }
            set { _Error = value; }
        }
        public SqlScriptsContainer Scripts
        {
            get { return _scripts; }
            set { _scripts = value; }
        }
    }
}
