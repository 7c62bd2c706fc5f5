/*
 * Serializable record pairing an integer link with a login and hash.
 */
using System;

namespace Allabex.IDM.Models.Entities;

[Serializable]
public class TempLink
{
    public int Link { get; set; }
    public string Login { get; set; }
    public string Hash { get; set; }
}
