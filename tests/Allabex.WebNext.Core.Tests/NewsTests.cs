/*
 * Builds the news model the way the host does: an Autofac container filled with the HTTP news
 * client and ModelModule, both configured from NewsService:Url. A minimal web app started in the
 * test plays the news service and echoes the requested profile back as the event name. With no
 * URL, the model reports that the news service is not used.
 */
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.ModelRegistrations;
using Allabex.NewsService.Client;
using Allabex.NewsService.Common.Models;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Job: the news of the host's polling (EventsPollingBackgroundService over NewsModel): the events
/// of a profile come from the news service of the settings; with no service the news are off.
/// </summary>
public class NewsTests
{
    private static NewsModel Model(string url)
    {
        // A null url leaves the setting empty, and that is the case the second assertion checks.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["NewsService:Url"] = url }).Build();
        var builder = new ContainerBuilder();
        builder.Populate(new ServiceCollection().AddLogging().AddHttpNewsServiceClient(configuration));
        builder.RegisterModule(new ModelModule(configuration));
        return builder.Build().Resolve<ModelProvider<NewsModel>>().ResolveModel();
    }

    [Fact]
    public async Task EventsOfAProfileComeFromTheNewsService()
    {
        // Port 0 lets the operating system choose a free port; after StartAsync, Urls holds the
        // address actually bound.
        await using var service = WebApplication.CreateBuilder(new[] { "--urls=http://127.0.0.1:0" }).Build();
        service.MapGet("/news/api/events/{profile}", (string profile) => new[] { new UserEventsModel { Id = 2, Name = profile } });
        await service.StartAsync();

        // The mapped route expects the client to add api/events/{profile} after this base address.
        var model = Model(service.Urls.First() + "/news");

        Assert.Equal("main", Assert.Single((await model.GetNewsAsync("main")).Value).Name);
        Assert.False((await Model(null).IsUseNewsServiceAsync()).Value);
        await service.StopAsync();
    }
}
