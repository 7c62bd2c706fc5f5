/*
 * Request body holding a link, a list of dates, a mode string, a list of uids and a selectedDate.
 */
using System;
using System.Collections.Generic;

namespace Allabex.WebNext.Budget.Controllers.Dto;

public class LockedDaySaveRangeUsersRequestDto
{
    public string link { get; set; }

    public List<DateTime> dates { get; set; }

    public string mode { get; set; }

    public List<string> uids { get; set; }

    public DateTime selectedDate { get; set; }
}
