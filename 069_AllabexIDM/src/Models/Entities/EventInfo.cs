using System;
using System.Data;
using Allabex.IDM.Models.Enums;
using Allabex.Scim.Common;
using Allabex.Utilities;

namespace Allabex.IDM.Models.Entities;

/// <summary>
/// An event of the IDM pool with the user it concerns, and the outcome of its processing.
/// </summary>
public class EventInfo
{
    public int Link { get; set; }
    public IdmEventType EventType { get; set; }
    public string EventTypeName { get; set; }

    /// <summary>
    /// Address of the identity service the event goes to.
    /// </summary>
    public string ScimUrl { get; set; }
    public RequestStatus Status { get; set; }
    public RequestStatus LastStatus { get; set; }
    public string ErrorMsg { get; set; }
    public IdmUser User { get; set; }

    /// <summary>
    /// The processing created the account at the identity service.
    /// </summary>
    public bool AccountCreated { get; set; }

    public EventInfo() {}

    /// <summary>
    /// Reads an event row of the pool (columns as dbo.idm_events holds them).
    /// </summary>
    public EventInfo(DataRow row)
    {
        Link = Allabex.Utilities.Utils.TryToInt(row["link"], out int i) ? i : 0;
        ScimUrl = row["url"].ToString();
        EventTypeName = row["events"].ToString();
        EventType = Enum.TryParse(EventTypeName, true, out IdmEventType type) ? type : IdmEventType.unknown;

        if (int.TryParse(row["last_status"].ToString(), out int num) && Enum.IsDefined(typeof(RequestStatus), num))
        {
            LastStatus = (RequestStatus)num;
        }

        User = new IdmUser
        {
            Login = row["loginame"].ToString(),
            PasswordHash = row["pwd_hashbytes"].ToString(),
            FIO = row["fio"].ToString(),
            Surname = row["surname"].ToString(),
            Name = row["name"].ToString(),
            Patronymic = row["patronymic"].ToString(),
            IsLocked = row["locked"] == DBNull.Value ? null : StringHelper.IsTrueString(row["locked"].ToString()),
            Post = row["post"].ToString(),
            Phone = row["phone"].ToString(),
            Email = row["email"].ToString(),
            Groups = new[] { new Group { Code = row["entity_code"].ToString() } },
            Note = row["note"].ToString(),
            CertId = row["certsn"].ToString(),
            CertIssuer = row["certissuer"].ToString(),
            MaskEntry = Allabex.Utilities.Utils.TryToInt(row["mask_entry"], out int mask) ? mask : 0
        };
    }
}
