using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Error;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Allabex.WebNext.EOD;

public static class EodServiceCollectionExtensions
{
    /// <summary>
    /// Службы модуля обмена документами: папка файлов обмена (настройка EOD:Root, иначе App_Data/EOD
    /// приложения), адрес производственного календаря (CommonUrls:ImportNsiCalendarDays, иначе адрес
    /// портала открытых данных) и отчеты об ошибках для фоновых задач.
    /// </summary>
    public static IServiceCollection AddEod(this IServiceCollection services, IConfiguration configuration)
    {
        var root = configuration["EOD:Root"];
        if (!string.IsNullOrEmpty(root))
            PathProvider.EodRoot = root;
        var calendar = configuration["CommonUrls:ImportNsiCalendarDays"];
        if (!string.IsNullOrEmpty(calendar))
            Allabex.Core.CommonUrls.ImportNsiCalendarDays = calendar;
        services.TryAddSingleton<WebErrorHelper>();
        return services;
    }
}
