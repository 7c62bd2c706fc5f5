/*
 * Request body for SubmitBug: product, component and assignee must be set or the controller
 * returns a problem response, while a null reporter, priority key or version gets a default there.
 */
using System.Collections.Generic;
using Allabex.Core.WebNext.Attributes;

namespace Allabex.WebNext.Bugzilla.Controllers.Dto;

public class SubmitBugRequestDto
{
    [ComplexTypeProperty]
    public short? productId { get; set; }

    [ComplexTypeProperty]
    public int? componentId { get; set; }

    [ComplexTypeProperty]
    public int? reporterId { get; set; }

    public string customer { get; set; }

    [ComplexTypeProperty]
    public int? assignedToId { get; set; }

    /// <summary>
    /// Becomes the priority text with a P prefix; null gives P3.
    /// </summary>
    [ComplexTypeProperty]
    public int? priorityKey { get; set; }
    public string bugName { get; set; }
    public string bugDescription { get; set; }
    public string version { get; set; }

    [ComplexTypeProperty]
    public List<string> attachFiles { get; set; }
}
