/*
 * Pairs an application name, which must not be blank, with a replaceable list of version records
 * that starts out empty.
 */
using System;
using System.Collections.Generic;

namespace Allabex.UpdateService.DOM
{
  public class AppInfo
  {
    public AppInfo(string appName)
    {
      if (String.IsNullOrWhiteSpace(appName))
        throw new ArgumentException("appName");

      AppName = appName;
      Versions = new List<JSO.AppVersionInfo>();
    }

    public string AppName { get; set; }

    public List<JSO.AppVersionInfo> Versions { get; set; }
  }
}
