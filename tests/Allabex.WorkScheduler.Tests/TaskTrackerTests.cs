/*
 * Checks the TaskTracker contract types: the description and finality of status codes, and that
 * requests, events, responses and settings survive a System.Text.Json round trip with the expected
 * values.
 */
using System.ComponentModel;
using System.Text.Json;
using Allabex.TaskTracker.Common;
using Allabex.TaskTracker.Common.Configuration;
using Allabex.TaskTracker.Common.Dto;
using Allabex.TaskTracker.Common.Events;
using Xunit;

namespace Allabex.WorkScheduler.Tests;

/// <summary>
/// TaskTracker contracts: status codes and the DTOs on the wire.
/// </summary>
public class TaskTrackerTests
{
    /// <summary>
    /// Uses default System.Text.Json options in both directions, so a value survives only through
    /// what those defaults serialize.
    /// </summary>
    static T RoundTrip<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value))!;

    [Theory]
    [InlineData(TaskStatusCode.Running, "Выполняется", false, false)]
    [InlineData(TaskStatusCode.Completed, "Завершена", true, true)]
    [InlineData(TaskStatusCode.Deleted, "Удалена", false, true)]
    public void StatusCodes_DescriptionAndFinality(TaskStatusCode status, string description, bool final, bool finalForInfo)
    {
        // The expected Description text is read by reflection from the enum field. Deleted counts
        // as final only for TaskInfoDto, not for the IsFinalStatus extension.
        var attribute = typeof(TaskStatusCode).GetField(status.ToString())!.GetCustomAttributes(typeof(DescriptionAttribute), false);
        Assert.Equal(description, ((DescriptionAttribute)attribute[0]).Description);
        Assert.Equal(final, status.IsFinalStatus());
        Assert.Equal(finalForInfo, new TaskInfoDto { Status = status }.IsFinalStatus());
    }

    [Fact]
    public void Requests_ReadBackWithTheirTime()
    {
        var at = new DateTime(2024, 5, 6, 7, 8, 9);
        // At returns a wider type, hence the cast. FromObject stores the object as a JSON string
        // in Result.
        var completion = (TaskCompletionTrackingRequest)TaskCompletionTrackingRequest.FromObject(new { A = 1 }).At(at);
        var read = RoundTrip(completion);
        Assert.Equal("{\"A\":1}", read.Result);
        Assert.Equal(at, read.EventDateTime);
        Assert.Null(TaskCompletionTrackingRequest.FromObject(null).Result);

        var failure = RoundTrip(new TaskFailureTrackingRequest("E1", "disk full"));
        Assert.Equal("E1", failure.Reason.ErrorId);
        Assert.Equal("disk full", failure.Reason.Text);
        Assert.Null(new TaskCancellationTrackingRequest("stop").Reason.ErrorId);

        var before = DateTime.Now;
        // At with a default time is expected to stamp the current time, so the value must lie
        // between the two clock reads.
        Assert.InRange(new TaskProgressTrackingRequest("half", 50).At(default).EventDateTime, before, DateTime.Now);
    }

    [Fact]
    public void EventsAndResponses_ReadBack()
    {
        var status = RoundTrip(new TaskStatusEvent(TaskStatusCode.Failed, "t1") { ChangeReason = new TaskStatusChangeReason("E", "boom"), Progress = new TaskProgressDto { Percent = 40 } });
        Assert.Equal(("t1", TaskStatusCode.Failed, "boom"), (status.TaskId, status.Status, status.ChangeReason!.Text));
        // The check compares two separate instances, so it holds only if TaskProgressDto compares
        // by its values.
        Assert.Equal(new TaskProgressDto { Percent = 40 }, status.Progress);

        var taskEvent = RoundTrip(new TaskEvent("t2", TaskStatusCode.Running, runnerRespond: false));
        Assert.False(taskEvent.RunnerRespond);
        Assert.Equal(RoutingKeys.STATUS, TaskEvent.TASK_STATUS_ROUTE);

        var error = RoundTrip(new TrackerErrorResponse("E2", "not found", taskId: "t3"));
        // Source is not passed in and is expected to come back as TaskTracker.
        Assert.Equal(("TaskTracker", "t3"), (error.Source, error.TaskId));

        var list = RoundTrip(new TaskListResponse { Tasks = new[] { new TaskInfoDto { TaskId = "t4", Status = TaskStatusCode.Queued } } });
        Assert.Equal(TaskStatusCode.Queued, list.Tasks![0].Status);
    }

    [Fact]
    public void Settings_AuthorizationIsFixedToTheService()
    {
        var settings = JsonSerializer.Deserialize<TaskTrackerSettings>(
            "{\"Enabled\":true,\"CommunicationType\":2,\"Authorization\":{\"Allow\":false,\"Scope\":\"other\"}}")!;
        Assert.Equal(CommunicationType.RmqBroker, settings.CommunicationType);
        // The JSON asks for Allow false and Scope other, yet both read back as fixed values, so
        // deserialized Authorization does not keep what the input sets.
        Assert.True(settings.Authorization!.Allow);
        Assert.Equal(Constants.SERVICE_NAME, settings.Authorization.Scope);
    }
}
