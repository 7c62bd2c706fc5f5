#region using

using System.Runtime.InteropServices;
using Allabex.WebNext.Reports.Configuration;
using Allabex.WebNext.Reports.Utils;
using Microsoft.AspNetCore.Mvc.Razor.RuntimeCompilation;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using MKS.AspNetCore;
using MKS.Drawing.Internal;

#endregion using

namespace Allabex.WebNext.Reports;

/// <summary>
/// Registers the reporting module: editor settings, optional spreadsheet hibernation, embedded
/// Razor views and the Skia engine off Windows.
/// </summary>
public static class ReportsExtensions
{
   public static IServiceCollection AddReports( this IServiceCollection services, IConfiguration configuration )
   {
      // The "DX" section is bound twice: as IOptions for consumers and read once here to decide on
      // hibernation.
      var dxConfiguration = configuration.GetSection( "DX" );
      services.Configure<MKSSettings>( dxConfiguration );

      var dxSettings = dxConfiguration.Get<MKSSettings>();

      // A missing section gives null settings, so hibernation stays off; only an explicit true
      // enables it.
      if( dxSettings != null && dxSettings.EnableHibernation == true )
      {
         // Hibernated documents are written under the temp folder resolved at startup.
         string hibernationStoragePath = UtilsReport.GetMKSTempFolder();

         // Добавление гибернации в зависимости от биндинга
         var options = new SpreadsheetOptions()
            .AddHibernation( opts =>
            {
               // Путь для хранения файлов гибернации
               opts.StoragePath = hibernationStoragePath;

               // Время неактивности до того, как документ будет выгружен в базу и гибернирован
               opts.Timeout = dxSettings.HibernateTimeout;

               // Время до того, как гибернированный документ будут полностью выгружен из памяти дли каждой конкретной сессии
               // В случае длительной неактивности (больше времени) документ будет выгружен из памяти и при обращении к следующей операции документ будет загружен из базы
               opts.DocumentsDisposeTimeout = dxSettings.HibernatedDocumentsDisposeTimeout;

               // Включить выгрузку всех неактивных документов из памяти при завершении приложения (например при перезагрузке пула IIS)
               opts.AllDocumentsOnApplicationEnd = dxSettings.HibernateAllDocumentsOnApplicationEnd;
            } );

         services.AddSingleton( options );
      }

      // Отдаём встроенные Razor(.cshtml) страницы
      services.Configure<MvcRazorRuntimeCompilationOptions>( SetupRazorRuntimeCompilation );

      // Во Linux используем Skia рендеринг
      if( !RuntimeInformation.IsOSPlatform( OSPlatform.Windows ) )
      {
         // Runs once during registration, before any drawing work, and affects the whole process.
         DXDrawingEngine.ForceSkia();
      }

      return services;
   }
      
   /// <summary>
   /// Adds the assembly's embedded resources, rooted at its namespace, so the runtime compiler
   /// finds views shipped inside the DLL.
   /// </summary>
   private static void SetupRazorRuntimeCompilation( MvcRazorRuntimeCompilationOptions options )
   {
      var type = typeof( ReportsExtensions );

      var assembly = type.Assembly;

      options.FileProviders.Add(
         new EmbeddedFileProvider(
            assembly,
            type.Namespace
         )
      );
   }
}
