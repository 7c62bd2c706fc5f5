/*
 * Serves the web client's Bugzilla operations: reading products, users, components and bugs
 * through the Bugzilla service client, and creating bugs or adding comments to them. Writes first
 * check that the session is authorized, then resolve the reporter (directory mail lookup via
 * LdapBridge, then a login-name match, then fixed fallback user ids), then upload attached files
 * and append their view URLs to the description. Product listings are enriched from a local
 * dictionary dataset, and one call reads concatenated bug descriptions straight from the database.
 */
using Allabex.BugzillaService.Client;
using Allabex.BugzillaService.Common;
using Allabex.BugzillaService.Common.Dtos;
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Dto;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.DbClient;
using Allabex.Images.FileLoader.Settings;
using Allabex.Utilities;
using Allabex.WebNext.Bugzilla.Backend;
using Allabex.WebNext.Bugzilla.Controllers.Dto;
using Allabex.WebNext.Bugzilla.Dto;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WCF.UploadService.Common;

namespace Allabex.WebNext.Bugzilla.Controllers
{
    public class BugzillaController : BaseController
    {
        /// <summary>
        /// Reporter id returned for the admin, sa and dbo session names without any lookup.
        /// </summary>
        private const int BUDGET_USER_ID = 378;   //Пользователь-заглушка для создания задачи от имени бюджета
        /// <summary>
        /// Reporter id of the bot user that TryGetReporter returns when no login name matches.
        /// </summary>
        private const int BUGBOT_USER_ID = 62;
        /// <summary>
        /// File names containing this text, in any case, go to the screenshot service instead of
        /// file storage.
        /// </summary>
        private const string SCREENSHOT = "screenshot";
        private readonly HttpBugzillaServiceClient _bugzillaServiceClient;
        private readonly ModelProvider<GetDictionaryModel> _getDictionaryModelProvider;
        private readonly IImagesListProvider _imagesListProvider;
        private readonly DbAccessProvider _dbAccessProvider;
        private readonly ScreenshotServiceProvider _screenshotServiceProvider;
        private readonly IConfiguration _configuration;
        private readonly IAppEnvironment _appEnvironment;
        public BugzillaController
            (
                BaseControllerDeps deps,
                HttpBugzillaServiceClient bugzillaServiceClient,
                ModelProvider<GetDictionaryModel> getDictionaryModelProvider,
                IImagesListProvider imagesListProvider,
                DbAccessProvider dbAccessProvider,
                ScreenshotServiceProvider screenshotServiceProvider,
                IConfiguration configuration,
                IAppEnvironment appEnvironment
            )
            : base(deps)
        {
            _bugzillaServiceClient = bugzillaServiceClient;
            _getDictionaryModelProvider = getDictionaryModelProvider;
            _imagesListProvider = imagesListProvider;
            _dbAccessProvider = dbAccessProvider;
            _screenshotServiceProvider = screenshotServiceProvider;
            _configuration = configuration;
            _appEnvironment = appEnvironment;
        }

        public async Task<ActionResult<string>> GetRespondToClient([FromBody] BugIdRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var access = _dbAccessProvider.ResolveDbAccess(DataSource);
            // Runs the database function on the bug id and returns its scalar as text; bugId is an
            // int, so the SQL gets a plain number.
            var result = await access.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, System.Data.CommandType.Text, $"select dbo.rept_concate_longdescs({requestDto.bugId})", cancellationToken);
            return result.ToString();

        }




        /// <summary>
        /// Picks a Bugzilla user id for the current session. The OpenID name is preferred; when it
        /// is empty the session name is used, and admin, sa or dbo in any case return the budget
        /// user at once. The directory mail is then matched against Bugzilla login names ignoring
        /// case; if that gives nothing, TryGetReporter matches the name against login names.
        /// </summary>
        public async Task<int> GetReporter(CancellationToken cancellationToken = default)
        {
            string userName = UserSession.OpenIdName;
            if (string.IsNullOrEmpty(userName))
            {
                userName = UserSession.Name;
                if (string.Equals(userName, "admin", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(userName, "sa", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(userName, "dbo", StringComparison.OrdinalIgnoreCase))
                {
                    return BUDGET_USER_ID;
                }
            }

            //Ищем пользователя по e-mail
            var email = LdapBridge.GetUserEmail(userName, _configuration);
            // An empty mail, for instance when no LDAP account is configured, goes straight to the
            // login-name match.
            if (!string.IsNullOrEmpty(email))
            {
                var users = await _bugzillaServiceClient.GetUsers(cancellationToken);
                var bugzillaUser = users.Find(u => string.Equals(u.LoginName, email, StringComparison.CurrentCultureIgnoreCase));
                if (bugzillaUser is not null)
                {
                    return bugzillaUser.UserId;
                }
            }

            var user = await TryGetReporter(userName, cancellationToken);
            return user?.UserId ?? BUDGET_USER_ID;
        }


        /// <summary>
        /// Matches login names against the user name plus a fixed mail domain, ignoring case. An
        /// empty name is replaced by the lowercased account name of the server process. When no
        /// user matches, a bot user item built here is returned instead.
        /// </summary>
        private async Task<UserItem?> TryGetReporter(string userName, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(userName))
                userName = Environment.UserName.ToLower();

            var users = await _bugzillaServiceClient.GetUsers(cancellationToken);
            var user = users.FirstOrDefault(x => x.LoginName.Equals(userName + "@corp.example", StringComparison.CurrentCultureIgnoreCase))
                       ?? new UserItem { UserId = BUGBOT_USER_ID, RealName = "Bugzilla bot", LoginName = "bugbot@bugbot.example" };
            return user;
        }

        [HttpPost("Bugzilla/SubmitBug")]
        public async Task<ActionResult<SubmitBugDto>> SubmitBug(SubmitBugRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Product, component and assignee are required; any missing one returns a problem
            // response that lists all three values.
            if (!requestDto.componentId.HasValue
                || !requestDto.assignedToId.HasValue
                || !requestDto.productId.HasValue)
            {
                return Problem($"Incorrect param values: productId={requestDto.productId}, componentId={requestDto.componentId}, assignedToId={requestDto.assignedToId}");
            }

            // Throws for unauthorized sessions before any reporter lookup, upload or Bugzilla
            // call.
            await CheckAuthorized();

            // The reporter is resolved from the session only when the request did not supply one.
            requestDto.reporterId ??= await GetReporter(cancellationToken);

            var assemblyVersion = _appEnvironment.AppAssemblyVersion;
            // Uploads happen before the bug is created, so files stay uploaded even if SubmitBug
            // later fails.
            var longDesc = await AttachFiles(requestDto.bugDescription ?? "", requestDto.attachFiles, cancellationToken);
            // Single quotes are doubled in the description and in the title before they reach the
            // Bugzilla service.
            longDesc = longDesc.Replace("'", "''");
            // Defaults: the version comes from the app assembly, so 5.3 gives 5.03 and 5.12 gives
            // 5.012; the deadline is one month from now; the priority is P plus the key, so null
            // gives P3 and 1 gives P1.
            var bugModel = new BugModel
            {
                Component = requestDto.componentId.Value,
                AssignedTo = requestDto.assignedToId.Value,
                Reporter = requestDto.reporterId.Value,
                Version = requestDto.version ?? $"{assemblyVersion.Major}.0{assemblyVersion.Minor}",
                Deadline = DateTime.Now.AddMonths(1),
                ShortDesc = requestDto.bugName?.Replace("'", "''"),
                LongDesc = longDesc,
                RepPlatform = "Web",
                Priority = "P" + (requestDto.priorityKey ?? 3),
                Product = requestDto.productId.Value,
                Customer = requestDto.customer
            };

            var result = new SubmitBugDto();
            // Service failures are logged and returned as success false with error info instead of
            // an HTTP error.
            try
            {
                var newBugId = await _bugzillaServiceClient.SubmitBug(bugModel, cancellationToken);
                result.success = true;
                result.bugId = newBugId;
            }
            catch (Exception ex)
            {
                result.errorInfo = await CreateAndLogError(ex, "Ошибка выполнения операции");
                result.success = false;
            }

            return result;
        }


        [HttpPost("Bugzilla/UpdateBug")]
        public async Task<ActionResult<UpdateBugDto>> UpdateBug(UpdateBugRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Rejects a missing, zero or negative bug id.
            if (requestDto.bugId is null or < 1)
            {
                return Problem("BugId must be specified");
            }

            await CheckAuthorized();

            // Unlike SubmitBug, the comment author is always taken from the session, because the
            // request has no reporter field.
            var reporter = await GetReporter(cancellationToken);
            var longDesc = await AttachFiles(requestDto.comment, requestDto.attachFiles, cancellationToken);

            var result = new UpdateBugDto();
            try
            {
                // The comment is always private and also carries the assignee, component and
                // version from the request; success means the service returned a count above zero.
                result.success = (await _bugzillaServiceClient.AddCommentToBugAsync(
                    new BugCommentModel
                    {
                        BugId = requestDto.bugId.Value,
                        Reporter = reporter,
                        LongDesc = longDesc,
                        AssignedTo = requestDto.assignee,
                        Component = requestDto.componentId,
                        Version = requestDto.version,
                        IsPrivate = 1
                    }, cancellationToken
                    )) > 0;
                result.bugId = requestDto.bugId.Value;
            }
            catch (Exception ex)
            {
                result.success = false;
                result.errorInfo = await CreateAndLogError(ex, "Ошибка выполнения операции");
            }

            return result;
        }


        /// <summary>
        /// Maps service products to the lowercase DTO shape without consulting the dictionary.
        /// </summary>
        public async Task<GetBugzillaProductsDto> GetBugzillaProducts()
        {
            var products = await _bugzillaServiceClient.GetProducts();
            var result = new GetBugzillaProductsDto
            {
                products = products.ConvertAll(product => new BugzillaProduct
                {
                    name = product.Name,
                    description = product.Description,
                    id = product.Id
                })
            };
            return result;
        }

        /// <summary>
        /// Returns the service products, adding Link and BugzillaName from the
        /// DICTIONARY_PROG_KOMPLEX dictionary wherever a row's b_product_name equals the product
        /// name. If the dictionary cannot be loaded, the products come back unchanged.
        /// </summary>
        public async Task<List<Product>> GetProducts()
        {
            var bugzillaProducts = await _bugzillaServiceClient.GetProducts();

            var identifier = new DictionaryIdentifier { ObjectCode = "DICTIONARY_PROG_KOMPLEX", Links = null, IsUserCached = false };

            System.Data.DataSet dictDataSet;
            try
            {
                dictDataSet = await _getDictionaryModelProvider.ResolveModel(UserSession.DataSource).GetDictionaryDataAsync(identifier);
            }
            catch { dictDataSet = null; }

            if (dictDataSet != null)
            {
                foreach (var product in bugzillaProducts)
                {
                    System.Data.DataRow dictProduct;

                    try
                    {
                        // Quotes in the name are doubled for the DataTable filter expression; a
                        // filter error counts as no match and leaves that product as it is.
                        dictProduct = dictDataSet.Tables[0].Select("b_product_name = '" + product.Name?.Replace("'", "''") + "'").FirstOrDefault();
                    }
                    catch { dictProduct = null; }

                    if (dictProduct == null)
                        continue;

                    // Values come from the first matching row; link goes through ConvertToInt.
                    product.Link = dictProduct["link"].ConvertToInt();
                    product.BugzillaName = dictProduct["b_product_name"].ToString();

                    dictProduct = null;
                }
            }

            return bugzillaProducts;
        }

        public async Task<CheckAccessDto> CheckAccess()
        {
            var result = await _bugzillaServiceClient.CheckAccess();
            return new CheckAccessDto { hasAccess = result };
        }

        public async Task<List<UserItem>> GetUsers()
        {
            var users = await _bugzillaServiceClient.GetUsers();
            return users;
        }

        public async Task<GetBugzillaUsersDto> GetBugzillaUsers()
        {
            var users = await GetUsers();
            var result = new GetBugzillaUsersDto
            {
                users = users.ConvertAll(user => new BugzillaUser
                {
                    extern_id = user.ExternId,
                    login_name = user.LoginName,
                    real_name = user.RealName,
                    user_id = user.UserId
                })
            };
            return result;
        }

        public async Task<ActionResult<ProductCvmDto>> GetProductCvm([FromBody] ProductIdRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            var result = await _bugzillaServiceClient.GetProductCVM(requestDto.id);
            return result;
        }

        public async Task<ActionResult<BugModel>> GetBugById([FromBody] BugIdRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            var result = await _bugzillaServiceClient.GetBugById(requestDto.bugId);
            return result;
        }

        /// <summary>
        /// Finds the component in the product's component list, then the user whose id is the
        /// component's initial owner; either miss returns 404 naming the ids.
        /// </summary>
        public async Task<ActionResult<BugzillaUser>> GetComponentDefaultAssignee([FromBody] GetComponentDefaultAssigneeRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            var productCvmModel = await _bugzillaServiceClient.GetProductCVM(requestDto.productId);
            var component = productCvmModel.Components.Find(b => b.Id == requestDto.componentId);
            if (component is null)
            {
                return NotFound($"Component {requestDto.componentId} not found in product {requestDto.productId}");
            }

            var users = await GetUsers();
            var user = users.Find(f => f.UserId == component.InitialOwner);
            if (user is null)
            {
                return NotFound($"Initial owner {component.InitialOwner} not found");
            }

            var result = new BugzillaUser
            {
                extern_id = user.ExternId,
                login_name = user.LoginName,
                real_name = user.RealName,
                user_id = user.UserId
            };
            return result;
        }

        /// <summary>
        /// Throws AuthorizationException when the session is missing or not authorized; otherwise
        /// completes at once.
        /// </summary>
        private Task CheckAuthorized()
        {
            if (UserSession is not { Authorized: true })
            {
                throw new Core.Exceptions.AuthorizationException();
            }
            return Task.CompletedTask;
        }



        /// <summary>
        /// Appends a Файлы: header and one URL per line to the text; with no URLs the text is
        /// returned unchanged, and null becomes empty.
        /// </summary>
        private async Task<string> AttachFiles(string longDesc, List<string>? attachFiles, CancellationToken cancellationToken)
        {
            longDesc ??= "";

            var urls = await GetFilesUrls(attachFiles, cancellationToken);
            if (urls.Any())
            {
                longDesc = longDesc + Environment.NewLine + "Файлы:" + Environment.NewLine
                    + StringHelper.ToString(urls, Environment.NewLine);
            }
            return longDesc;
        }


        /// <summary>
        /// Collects view URLs from two sources: listed paths starting with UPLOADS, which are
        /// linked without uploading, and files posted with the request, which are uploaded first.
        /// Other listed paths are dropped without notice.
        /// </summary>
        private async Task<List<string>> GetFilesUrls(List<string>? attachFiles, CancellationToken cancellationToken)
        {
            var result = new List<string>();

            // The storage address from these settings prefixes every URL built below.
            var settings = await _imagesListProvider.GetSettingsAsync(cancellationToken);
            var baseUrl = settings.StorageAddress;

            if (attachFiles?.Count > 0)
            {
                // StartsWith here is case-sensitive, so a path beginning with lowercase uploads is
                // skipped.
                var files = attachFiles.ToList().Where(f => f.StartsWith("UPLOADS")).ToList();
                if (files.Count > 0)
                {
                    result.AddRange(files.Select(file => MakeOdUrl(baseUrl, file)));
                }
            }

            var requestFiles = TryGetFilesFromRequest();
            if (requestFiles?.Count > 0)
            {
                foreach (var requestFile in requestFiles)
                {
                    try
                    {
                        // Screenshots go to the screenshot service, which returns the URL itself;
                        // an empty URL is skipped.
                        if (requestFile.FileName.Contains(SCREENSHOT, StringComparison.CurrentCultureIgnoreCase))
                        {
                            var url = await _screenshotServiceProvider.SendImage(cancellationToken, requestFile);
                            if (!string.IsNullOrEmpty(url))
                            {
                                result.Add(url);
                            }
                        }
                        else
                        {
                            // Spaces become underscores before upload; storage returns a relative
                            // name that is then turned into a view URL.
                            var correctFileName = requestFile.FileName.Replace(' ', '_');
                            await using var stream = requestFile.OpenReadStream();

                            var relFileName = await _imagesListProvider.UploadStreamAsync(new TransferFileInfo { FileName = correctFileName }, stream, true, cancellationToken);
                            result.Add(MakeOdUrl(baseUrl, relFileName));
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing file is logged and skipped so the remaining files are still
                        // processed.
                        Logger.LogError(e, "Ошибка загрузки файла " + requestFile.Name + " на сервис ОД");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Encodes plus and space and turns forward slashes into backslashes; for example UPLOADS/a
        /// b+c.png gives baseUrl/ViewFile?fileLink=UPLOADS\a%20b%2Bc.png.
        /// </summary>
        private static string MakeOdUrl(string baseUrl, string fileName)
        {
            fileName = fileName.Replace("+", "%2B").Replace(" ", "%20").Replace('/', '\\');
            return $"{baseUrl}/ViewFile?fileLink={fileName}";
        }


    }
}
