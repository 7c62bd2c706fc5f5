/*
 * Holds a warning's HTML, its type and an optional date range.
 */
using Newtonsoft.Json;
using System;

namespace Allabex.WebNext.Core.Types
{
  public class WarningMessages
  {
    public DateTime? dateBegin = null;
    public DateTime? dateEnd = null;
    public string type = null;
    public string html = null;
  }
}
