/*
 * Accepts uploaded BPMN or XPDL files for the current user's data source, writes each one to disk,
 * and passes the saved paths to a BPMNEximModel for import. Both constructors set the same three
 * fields: the user session, the exim model and a fresh GUID, which is reused for every save made
 * by this instance. ImportModelAsync and ImportRouterAsync go through CreateEximObject, which
 * saves the files and wraps their paths with the object code. ImportXPDLAsync saves the files
 * itself and imports each one into its own route.
 */
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Streaming;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.BPMS;

namespace Allabex.WebNext.Core.BPMN
{
    public class BPMNImportTaskModel
    {
        private readonly UserSession m_userSession;
        private readonly BPMNEximModel m_bpmnEximModel;
        /// <summary>
        /// A new GUID per instance, passed with each file name to PathProvider when building save
        /// paths, so every call on this instance uses the same value.
        /// </summary>
        private readonly string m_sessionId;
        
        /// <summary>
        /// The import of the session's user.
        /// </summary>
        public BPMNImportTaskModel(UserSession userSession)
        {
            m_userSession = userSession;
            // This constructor builds its own model from new dependencies and a new database
            // access provider, instead of resolving one per data source like the other
            // constructor.
            m_bpmnEximModel = new BPMNEximModel(new BaseModelDeps(), new Allabex.DbClient.DbAccessProvider());
            m_sessionId = Guid.NewGuid().ToString();
        }

        public BPMNImportTaskModel(IUserSessionAccessor userSessionAccessor, ModelProvider<BPMNEximModel> bpmnEximModelProvider)
        {
            m_userSession = userSessionAccessor.UserSession;
            // The model is resolved for the session's data source, the same data source later
            // passed to each import call.
            m_bpmnEximModel = bpmnEximModelProvider.ResolveModel(m_userSession.DataSource);
            m_sessionId = Guid.NewGuid().ToString();
        }
        
        public async Task<HtmlResult> ImportModelAsync(BPMNExport type, IFormFile[] files, string objCode, CancellationToken cancellationToken)
        {
            BPMNEximObject obj = await CreateEximObject(type, objCode, files);
            HtmlResult result = await m_bpmnEximModel.ImportModelAsync(obj, m_userSession.DataSource, cancellationToken);
            return result;
        }
        
        public async Task<Dictionary<string, HtmlResult>> ImportRouterAsync(IFormFile[] files, string objCode, CancellationToken cancellationToken)
        {
            BPMNEximObject obj = await CreateEximObject(objCode, files);
            Dictionary<string, HtmlResult> result = await m_bpmnEximModel.ImportRouterAsync(obj, m_userSession.DataSource, cancellationToken);
            return result;
        }

        public async Task<List<BPMNRoute>> ImportXPDLAsync(IFormFile[] files)
        {
            List<BPMNRoute> routes = new List<BPMNRoute>();
            string[] eximObjFiles = await SaveFormFiles(files);
            // One DataTable is shared by every route created in the loop below, so all their route
            // infos reference the same table instance.
            System.Data.DataTable structStateConnTable = new System.Data.DataTable();

            foreach (string fileName in eximObjFiles)
            {
                BPMNRoute route = new BPMNRoute(new BPMNRouteInfo() { StructStateConnTable = structStateConnTable });
                // The list of extended subroutine element types that comes back is received but
                // not used.
                m_bpmnEximModel.ImportXPDL(route, fileName, out List<BPMNElementType> extentedSubroutineElementTypes);
                routes.Add(route);
            }
            return routes;
        }

        private async Task<BPMNEximObject> CreateEximObject(BPMNExport type, String objCode, IFormFile[] files)
        {
            BPMNEximObject obj = await CreateEximObject(objCode, files);
            obj.BPMNExport = type;
            return obj;
        }

        private async Task<BPMNEximObject> CreateEximObject(string objCode, IFormFile[] files)
        {
            string[] eximObjFiles = await SaveFormFiles(files);
            // PathWeb is always set to the same literal, whatever files or object code are given.
            BPMNEximObject obj = new BPMNEximObject { ObjCode = objCode, Files = eximObjFiles,PathWeb = "OMG" };
            return obj;
        }
        
        private async Task<string[]> SaveFormFiles(IFormFile[] files)
        {
            List<string> filesList = new List<string>();
            foreach (IFormFile file in files)
            {
                // Path.GetFileName keeps only the base name of the client-supplied file name. Two
                // uploads with the same base name map to the same path, and FileMode.Create makes
                // the later one overwrite the earlier.
                string path = PathProvider.IncomesBPMNEodFolderPathPhis(m_sessionId, Path.GetFileName(file.FileName));
                
                await using Stream stream = file.OpenReadStream();
                await using FileStream fstream = new FileStream(path, FileMode.Create);
                // The whole upload is read into memory before it is written out in a single
                // WriteAsync.
                byte[] nextBytes = stream.ReadFully();
                
                await fstream.WriteAsync(nextBytes, 0, nextBytes.Length);
                filesList.Add(path);
            }

            // Paths come back in upload order, one per file; an empty files array gives an empty
            // result.
            return filesList.ToArray();
        }
    }
}
