/*
 * Builds the two work lists shown for a user id: mechanical integrity task entries and operator
 * round entries, both read from the local Couchbase Lite database. GetActiveCompanyOfCompany turns
 * the logged-in user into company ids. Both list builders then query documents per company,
 * deserialize them and keep those that name the user as responsible and fall inside a due-date
 * window. Kept documents become execution models with steps or round items, plus equipment
 * descriptions fetched by further queries keyed on equipment type. Exceptions are caught and
 * ignored, so whatever was built before a failure is still returned, sorted by due date.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Newtonsoft.Json;
using RestSharp;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZalmeDex.Services
{
    /// <summary>
    /// Holds no fields, so a new instance can be created wherever a list is needed. The state it
    /// reads comes from AppData.RegisterUser, the stored login info and the database that
    /// CouchbaseReplicator.database points to, so results change as those change.
    /// </summary>
    public class CommonServices
    {
        /// <summary>
        /// Returns the distinct company ids, as strings, whose documents the logged-in user may
        /// see. The user is found by matching the stored login username against
        /// AppData.RegisterUser. A contract user gets one id per registered contractor entry;
        /// anyone else gets their own CompanyId. The list is empty when there are no registered
        /// users, no stored login or no matching user, and both list builders then query nothing
        /// and return empty lists.
        /// </summary>
        public List<string> GetActiveCompanyOfCompany()
        {
            List<string> activecmpids = new List<string>();
            // A new data-access object reads the stored login info on each call, and the result is
            // re-read rather than cached in this service, so every list refresh starts from the
            // current login.
            LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
            LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
            // Both conditions must hold before any lookup. An empty RegisterUser list or a null
            // login both fall through to the return with an empty list.
            if (AppData.RegisterUser.Count > 0 && loginInfo != null)
            {
                // Picks the first registered user whose UserName equals the login username. String
                // == is ordinal and case-sensitive, so a username that differs only in letter case
                // does not match and yields no ids at all.
                UserModel user = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                if (user != null)
                {
                    // Any role other than the exact string Contract User, including a null
                    // RoleName, takes this single-company branch and contributes exactly one id.
                    // The else-if below is reached only for Contract User.
                    if (user.RoleName != "Contract User")
                    {
                        activecmpids.Add(user.CompanyId.ToString());
                    }
                    else if (user.RoleName == "Contract User")
                    {
                        // A contract user can be registered under several companies. Every
                        // registered contractor entry contributes its CompanyId, so a contractor
                        // with three entries spread over two companies yields three ids before
                        // deduplication.
                        foreach (RegisteredContractorData data in user.registeredcontractordata)
                        {
                            activecmpids.Add(data.CompanyId.ToString());
                        }
                    }
                }
            }
            // Distinct drops repeated ids and keeps first-seen order, so in the example above the
            // three ids collapse to two and the callers never query the same company twice.
            return activecmpids.Distinct().ToList();
        }

        /// <summary>
        /// Builds mechanical integrity execution entries for one user across the active companies.
        /// For each active, non-deleted task that lists the user as responsible, it adds one
        /// upcoming entry per unexecuted item tag while the task is inside its notice window. It
        /// also adds one past-due entry per notExecuted record of every tag, whatever the window
        /// says. Each entry gets a fresh step list, an equipment description and UI visibility
        /// flags. The combined list is sorted by executedDatePreset and then by taskId.
        /// </summary>
        public List<MechanicalIntegrityTaskExecutionModel> GetTasksForResponsible(string userId)
        {

            // Starting result code copied into every generated step. It is reset to the same value
            // before each upcoming entry, and the past-due entries read it unchanged.
            string StepResult = "4";
            // Heights for the links-to-procedure area, declared outside the loops. Each is
            // reassigned for every entry before it is stored, so no height carries over from one
            // entry to the next.
            double dimentionHeight = 0;
            double dimentionHeightNew = 0;
            List<MechanicalIntegrityTaskModel> mechanicalIntegrityTasks = new List<MechanicalIntegrityTaskModel>();
            List<MechanicalIntegrityTaskExecutionModel> lstMechanicalIntegrityTasks = new List<MechanicalIntegrityTaskExecutionModel>();
            try
            {

                List<string> activecmpids = new List<string>();
                // The company ids decide which Mechanical Integrity Task documents are read. An
                // empty list skips all querying, and the method returns an empty sorted list.
                activecmpids = GetActiveCompanyOfCompany();
                // A user with no resolvable company gets no tasks, because every query below is
                // scoped to one company id.
                if (activecmpids.Count > 0)
                {
                    foreach (var activecompanyid in activecmpids)
                    {
                        // Selects the whole document plus its meta id for one company. In with a
                        // single string value matches the same documents as equality on companyId.
                        // AllResults materializes every row into a list before the deserialization
                        // loop starts. Deleted or inactive tasks are not filtered here; that
                        // happens per task below.
                        var rows = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                                      .From(DataSource.Database(CouchbaseReplicator.database))
                                      .Where(Expression.Property("documentType").EqualTo(Expression.String("Mechanical Integrity Task"))
                                      .And(Expression.Property("companyId").In(Expression.String(activecompanyid.ToString())))).Execute().AllResults();

                        // The task list is replaced for each company while
                        // lstMechanicalIntegrityTasks keeps growing, so the final result combines
                        // the entries of every company queried.
                        mechanicalIntegrityTasks = new List<MechanicalIntegrityTaskModel>();
                        foreach (var result in rows)
                        {

                            // SelectResult.All nests the document body under a key named after the
                            // database, so the body is pulled out with CouchbaseReplicator.dbName.
                            // The separate meta id column is not read here.
                            var dict = result.GetDictionary(CouchbaseReplicator.dbName);
                            var dict1 = dict.ToDictionary();
                            // The plain dictionary is turned into the task model by
                            // AppData.deserialize. A failure here happens outside the per-task try
                            // block, so the outer catch ends the whole method and only the entries
                            // of companies already processed are returned.
                            mechanicalIntegrityTasks.Add(AppData.deserialize<MechanicalIntegrityTaskModel>(dict1));
                        }
                        if (mechanicalIntegrityTasks != null)
                        {
                            foreach (MechanicalIntegrityTaskModel task in mechanicalIntegrityTasks)
                            {
                                // Each task runs in its own try block. An exception stops that
                                // task, keeps the entries it already appended, and moves on to the
                                // next task of the same company.
                                try
                                {
                                    // A task qualifies only when isDeleted is not true and
                                    // isActive is true. These checks are needed here because the
                                    // query filters on document type and company alone.
                                    if (task.isDeleted != true && task.isActive == true)
                                    {
                                        // The user id must appear exactly in personResponsibleIds.
                                        // Tasks assigned to other people contribute neither
                                        // upcoming nor past-due entries.
                                        if (task.personResponsibleIds.Contains(userId))
                                        {
                                            // duedatenew becomes the start of the notice window:
                                            // the due date moved back by noticeToDashboard units.
                                            // For example, a notice of 2 with unit months opens
                                            // the window two months before the due date.
                                            DateTime duedatenew = Convert.ToDateTime(task.taskDueDate);
                                            // Units are compared exactly in lower case. An unknown
                                            // unit leaves duedatenew at the due date itself, so
                                            // the window opens only on the due day.
                                            if (task.noticeToDashboardUnit == "years")
                                            {
                                                duedatenew = duedatenew.AddYears(-Convert.ToInt32(task.noticeToDashboard));
                                            }
                                            else if (task.noticeToDashboardUnit == "months")
                                            {
                                                duedatenew = duedatenew.AddMonths(-Convert.ToInt32(task.noticeToDashboard));
                                            }
                                            else if (task.noticeToDashboardUnit == "days")
                                            {
                                                duedatenew = duedatenew.AddDays(-Convert.ToInt32(task.noticeToDashboard));
                                            }
                                            else if (task.noticeToDashboardUnit == "hours")
                                            {
                                                // Hours are subtracted from the full date and time,
                                                // but the window check below compares dates only, so
                                                // a notice of a few hours moves the start back by at
                                                // most one calendar day.
                                                duedatenew = duedatenew.AddHours(-Convert.ToInt32(task.noticeToDashboard));
                                            }

                                            // && binds tighter than ||. An entry is upcoming when
                                            // today lies in the notice window and the task is not
                                            // past due, or when a one-time task is due today or
                                            // within the next 59 days. With a 7-day notice: due in
                                            // 5 days gives a start 2 days ago, so it shows; due in
                                            // 10 days shows only for a one-time task, as 10 is
                                            // below 60; due yesterday fails both clauses. Today is
                                            // DateTime.UtcNow.Date, and the due dates are compared
                                            // by their own date part without conversion.
                                            if (DateTime.UtcNow.Date >= duedatenew.Date && Convert.ToDateTime(task.taskDueDate).Date >= DateTime.UtcNow.Date || (task.isOneTime == true && Convert.ToDateTime(task.taskDueDate).Date >= DateTime.UtcNow.Date && (Convert.ToDateTime(task.taskDueDate).Date - DateTime.UtcNow.Date).TotalDays < 60))
                                            {
                                                // One upcoming entry is produced per item tag of the
                                                // task, so a task with three tags, one of them
                                                // executed, yields two upcoming entries.
                                                for (int item = 0; item < task.itemTags.Count; item++)
                                                {
                                                    // Tags already executed are skipped here. Their
                                                    // missed occurrences, if any, still appear through
                                                    // the notExecuted loop further down.
                                                    if (task.itemTags[item].isExecuted == false)
                                                    {
                                                        List<Steps> steps = new List<Steps>();
                                                        // Reset to the same starting code before this
                                                        // entry's steps are built.
                                                        StepResult = "4";
                                                        //Steps
                                                        if (task.steps.Count == task.asFound.Count)
                                                        {
                                                            // When steps and asFound have equal length, the flag
                                                            // arrays are read position by position. For steps A
                                                            // and B with asFound [1, 0] and asLeft [0, 1], step
                                                            // 1 gets isAsFound true and isAsLeft false, and step
                                                            // 2 the reverse. An entry counts as set only when it
                                                            // Equals the integer 1.
                                                            for (int steplstcnt = 0; steplstcnt < task.steps.Count; steplstcnt++)
                                                            {
                                                                Steps lststep = new Steps();
                                                                // Step indexes are 1-based for display, so the first
                                                                // step of the task gets index 1 and the last gets
                                                                // steps.Count.
                                                                lststep.index = steplstcnt + 1;
                                                                lststep.step = task.steps[steplstcnt];
                                                                lststep.stepResult = StepResult;
                                                                lststep.comment = "";
                                                                lststep.followUp = "";
                                                                // An empty asLeft list turns the as-left flag off
                                                                // for every step. Otherwise the entry at the step's
                                                                // own position decides it.
                                                                if (task.asLeft.Count > 0)
                                                                    lststep.isAsLeft = task.asLeft[steplstcnt].Equals(1) == true ? true : false;
                                                                else
                                                                    lststep.isAsLeft = false;
                                                                // This count is non-zero on this path whenever steps
                                                                // exist, because asFound has the same length as
                                                                // steps here.
                                                                if (task.asFound.Count > 0)
                                                                    lststep.isAsFound = task.asFound[steplstcnt].Equals(1) == true ? true : false;
                                                                else
                                                                    lststep.isAsFound = false;
                                                                // The flags say which fields a step has. The field
                                                                // values themselves start as empty strings, and so
                                                                // do comment and followUp.
                                                                lststep.asFound = "";
                                                                lststep.asLeft = "";
                                                                // additionalInformation follows the same rule as
                                                                // asLeft: an empty list turns the flag off for every
                                                                // step, otherwise the flag at the same position is
                                                                // read.
                                                                if (task.additionalInformation.Count > 0)
                                                                    lststep.isAdditionalInformation = task.additionalInformation[steplstcnt].Equals(1) == true ? true : false;
                                                                else
                                                                    lststep.isAdditionalInformation = false;
                                                                lststep.additionalInformation = "";
                                                                // Each step gets its own empty file list, so files
                                                                // added to one step or entry are not shared with any
                                                                // other step or entry.
                                                                lststep.files = new List<FileInfo>();

                                                                steps.Add(lststep);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // When the lengths of steps and asFound differ, the
                                                            // flag arrays are ignored. Every step is then
                                                            // created with all flags off and empty values, still
                                                            // in the same 1-based order.
                                                            for (int steplstcnt = 0; steplstcnt < task.steps.Count; steplstcnt++)
                                                            {
                                                                steps.Add(new Steps
                                                                {
                                                                    index = steplstcnt + 1,
                                                                    step = task.steps[steplstcnt],
                                                                    stepResult = StepResult,
                                                                    comment = "",
                                                                    followUp = "",
                                                                    isAsLeft = false,
                                                                    isAsFound = false,
                                                                    asFound = "",
                                                                    asLeft = "",
                                                                    isAdditionalInformation = false,
                                                                    additionalInformation = "",
                                                                    files = new List<FileInfo>()
                                                                });
                                                            }
                                                        }

                                                        // Upcoming entry for one unexecuted tag. It holds a
                                                        // reference to the task model, so several entries
                                                        // built from the same task point at one shared task
                                                        // object.
                                                        MechanicalIntegrityTaskExecutionModel mitaskexecute = new MechanicalIntegrityTaskExecutionModel();
                                                        mitaskexecute.task = task;
                                                        mitaskexecute.id = null;
                                                        // The tag's value becomes the displayed item tag and
                                                        // its key becomes equipmentId. The same key is
                                                        // reused as tid to look up the equipment
                                                        // description.
                                                        mitaskexecute.itemTag = task.itemTags[item].value.ToString();
                                                        mitaskexecute.equipmentId = task.itemTags[item].key.ToString();
                                                        // The description starts as a dash. It stays a dash
                                                        // for General equipment, for a lookup with no rows,
                                                        // and for an empty or null description field.
                                                        var tagdes = "-";
                                                        var tid = task.itemTags[item].key.ToString();
                                                        // No lookup query runs for General equipment, which
                                                        // also hides the PSI action further down.
                                                        if (task.equipment != "General")
                                                        {
                                                            // Default lookup: the document whose documentType
                                                            // equals the task's equipment name and whose id
                                                            // equals the tag key, reading its text property. The
                                                            // three checks below replace this query for specific
                                                            // equipment kinds. They are mutually exclusive, so
                                                            // at most one replacement applies.
                                                            IWhere query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("text")))
                                                            .From(DataSource.Database(CouchbaseReplicator.database))
                                                            .Where(Expression.Property("documentType").EqualTo(Expression.String(task.equipment))
                                                            .And(Expression.Property("id").EqualTo(Expression.String(tid))));

                                                            // Specialty documents use the equipment name as
                                                            // their type but keep the description in
                                                            // genDescription.
                                                            if (task.equipment == "Specialty")
                                                            {
                                                                query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("genDescription")))
                                                            .From(DataSource.Database(CouchbaseReplicator.database))
                                                            .Where(Expression.Property("documentType").EqualTo(Expression.String(task.equipment))
                                                            .And(Expression.Property("id").EqualTo(Expression.String(tid))));
                                                            }

                                                            // Both safeguard kinds are looked up in
                                                            // CauseAndEffect documents by tag key, reading their
                                                            // description property.
                                                            if (task.equipment == "Critical Safeguards" || task.equipment == "Non-Critical Safeguards")
                                                            {
                                                                query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("description")))
                                                            .From(DataSource.Database(CouchbaseReplicator.database))
                                                            .Where(Expression.Property("documentType").EqualTo(Expression.String("CauseAndEffect"))
                                                            .And(Expression.Property("id").EqualTo(Expression.String(tid))));

                                                            }

                                                            // Relief Devices are looked up in ReliefSystem
                                                            // documents by tag key, also reading description.
                                                            if (task.equipment == "Relief Devices")
                                                            {
                                                                query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("description")))
                                                            .From(DataSource.Database(CouchbaseReplicator.database))
                                                            .Where(Expression.Property("documentType").EqualTo(Expression.String("ReliefSystem"))
                                                            .And(Expression.Property("id").EqualTo(Expression.String(tid))));

                                                            }

                                                            // Only the first returned row is mapped. When no
                                                            // document matches, the row count is zero and tagdes
                                                            // keeps its dash.
                                                            var r = query1.Execute().AllResults();
                                                            if (r.Count > 0)
                                                            {
                                                                if (task.equipment == "Specialty")
                                                                {
                                                                    // The mapping type follows the same equipment checks
                                                                    // as the query choice, because the row holds only
                                                                    // the selected property: genDescription for
                                                                    // Specialty.
                                                                    SpecialtyDesc desc = ResultSetExtensions.ToObject<SpecialtyDesc>(r[0]);
                                                                    if (desc != null)
                                                                    {
                                                                        if (!String.IsNullOrEmpty(desc.genDescription))
                                                                        {
                                                                            tagdes = desc.genDescription;
                                                                        }
                                                                        else
                                                                            tagdes = "-";
                                                                    }
                                                                    else
                                                                    {
                                                                        tagdes = "-";
                                                                    }
                                                                }
                                                                else if (task.equipment == "Relief Devices")
                                                                {
                                                                    // Relief Devices reuse the description-shaped type
                                                                    // of the safeguards, since both of their queries
                                                                    // select a property named description.
                                                                    CriticalandnonCriticalDesc gdesc = ResultSetExtensions.ToObject<CriticalandnonCriticalDesc>(r[0]);
                                                                    if (gdesc != null)
                                                                    {
                                                                        if (!String.IsNullOrEmpty(gdesc.description))
                                                                        {
                                                                            tagdes = gdesc.description;
                                                                        }
                                                                        else
                                                                            tagdes = "-";
                                                                    }
                                                                    else
                                                                    {
                                                                        tagdes = "-";
                                                                    }
                                                                }
                                                                else if (task.equipment == "Critical Safeguards" || task.equipment == "Non-Critical Safeguards")
                                                                {
                                                                    // Safeguard rows map to the same description type. A
                                                                    // null mapping or an empty description falls back to
                                                                    // the dash.
                                                                    CriticalandnonCriticalDesc gdesc = ResultSetExtensions.ToObject<CriticalandnonCriticalDesc>(r[0]);
                                                                    if (gdesc != null)
                                                                    {
                                                                        if (!String.IsNullOrEmpty(gdesc.description))
                                                                        {
                                                                            tagdes = gdesc.description;
                                                                        }
                                                                        else
                                                                            tagdes = "-";
                                                                    }
                                                                    else
                                                                    {
                                                                        tagdes = "-";
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // The remaining equipment kinds selected text, so
                                                                    // their row maps to GeneralDesc. The fully qualified
                                                                    // call is the same extension method used above.
                                                                    GeneralDesc gdesc = Couchbase.Lite.ResultSetExtensions.ToObject<GeneralDesc>(r[0]);
                                                                    if (gdesc != null)
                                                                    {
                                                                        if (!String.IsNullOrEmpty(gdesc.text))
                                                                        {
                                                                            tagdes = gdesc.text;
                                                                        }
                                                                        else
                                                                            tagdes = "-";
                                                                    }
                                                                    else
                                                                    {
                                                                        tagdes = "-";
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // The resolved description, or the dash, is stored
                                                        // on the entry for display.
                                                        mitaskexecute.tagDescription = tagdes;

                                                        // The entry's task id comes from the tag, with every
                                                        // ITPM substring replaced by WO; for example ITPM-7
                                                        // becomes WO-7. This string is also the secondary
                                                        // sort key of the result.
                                                        mitaskexecute.taskId = task.itemTags[item].taskId.Replace("ITPM", "WO");
                                                        mitaskexecute.steps = steps;
                                                        // Upcoming entries get #deeef9 and past-due entries
                                                        // get #f9dede, so the color alone tells the two
                                                        // kinds apart.
                                                        mitaskexecute.color = "#deeef9";
                                                        mitaskexecute.ReasonforIncomplete = "";

                                                        // Both date fields take the task's own due date,
                                                        // which fixes this entry's position in the final
                                                        // sort.
                                                        mitaskexecute.executedDatePreset = task.taskDueDate;
                                                        mitaskexecute.taskDueDateMobile = task.taskDueDate;
                                                        // Marks the entry as upcoming. The past-due loop
                                                        // sets the same flag to true.
                                                        mitaskexecute.isPastDueTask = false;
                                                        // The PSI action is hidden only for General
                                                        // equipment, the same case in which no description
                                                        // lookup ran.
                                                        if (mitaskexecute.task.equipment == "General")
                                                        {
                                                            mitaskexecute.isOpenPSIVisible = false;
                                                        }
                                                        else
                                                        {
                                                            mitaskexecute.isOpenPSIVisible = true;
                                                        }
                                                        // The links area is shown only when the task has
                                                        // procedure links, and its height is sized from how
                                                        // many there are.
                                                        if (mitaskexecute.task.linksToProcedure.Count > 0)
                                                        {
                                                            mitaskexecute.isLinktoProcedureVisible = true;
                                                            int linkCount = mitaskexecute.task.linksToProcedure.Count;
                                                            double calculatedval = 26 + 9;
                                                            // Each link takes 26 + 9 = 35 units, plus a fixed
                                                            // 50. Three links give 3 × 35 + 50 = 155, one link
                                                            // gives 85.
                                                            dimentionHeight = (linkCount * calculatedval) + 50;
                                                        }
                                                        else
                                                        {
                                                            mitaskexecute.isLinktoProcedureVisible = false;
                                                            // Without links the stored height is zero.
                                                            dimentionHeight = 0;
                                                        }

                                                        // The three checks together mean non-null and
                                                        // non-empty. Whitespace-only text still counts as
                                                        // present and shows the procedure section.
                                                        if (mitaskexecute.task.procedureText != null && mitaskexecute.task.procedureText != "" && !string.IsNullOrEmpty(mitaskexecute.task.procedureText))
                                                        {
                                                            mitaskexecute.isProcedureVisible = true;
                                                        }
                                                        else
                                                        {
                                                            mitaskexecute.isProcedureVisible = false;
                                                        }
                                                        // The execute section is shown only when the task
                                                        // defined at least one step. An empty steps list
                                                        // hides it.
                                                        if (mitaskexecute.steps.Count > 0)
                                                        {
                                                            mitaskexecute.isExecuteStepsVisible = true;
                                                        }
                                                        else
                                                        {
                                                            mitaskexecute.isExecuteStepsVisible = false;
                                                        }
                                                        // The height computed for this entry is stored here,
                                                        // after every branch above has assigned it.
                                                        mitaskexecute.heightOflinksToProcedure = dimentionHeight;
                                                        // Entries are appended in tag order. The order
                                                        // across tasks and companies comes only from the
                                                        // final sort.
                                                        lstMechanicalIntegrityTasks.Add(mitaskexecute);
                                                    }
                                                }
                                            }
                                            // This loop sits outside the notice-window check, so
                                            // past-due entries are built for every qualifying
                                            // task, whether or not an upcoming entry was made, and
                                            // for executed and unexecuted tags alike.
                                            foreach (ItemTags Itemtag in task.itemTags)
                                            {
                                                // Each notExecuted record of a tag becomes its own
                                                // past-due entry. A tag with three missed
                                                // occurrences yields three past-due entries, and an
                                                // empty list yields none.
                                                foreach (MITaskStatus oitemtags in Itemtag.notExecuted)
                                                {
                                                    // Steps are rebuilt for each past-due entry with the
                                                    // same rules as for upcoming entries, so no two
                                                    // entries share a step list.
                                                    List<Steps> steps = new List<Steps>();
                                                    //Steps
                                                    if (task.steps.Count == task.asFound.Count)
                                                    {
                                                        // Same aligned case as before: the asFound, asLeft
                                                        // and additionalInformation entries at each step's
                                                        // position set its flags.
                                                        for (int steplstcnt = 0; steplstcnt < task.steps.Count; steplstcnt++)
                                                        {
                                                            Steps lststep = new Steps();
                                                            lststep.index = steplstcnt + 1;
                                                            lststep.step = task.steps[steplstcnt];
                                                            // StepResult still holds its starting code here,
                                                            // because nothing changes it after the reset.
                                                            lststep.stepResult = StepResult;
                                                            lststep.comment = "";
                                                            lststep.followUp = "";
                                                            if (task.asLeft.Count > 0)
                                                                lststep.isAsLeft = task.asLeft[steplstcnt].Equals(1) == true ? true : false;
                                                            else
                                                                lststep.isAsLeft = false;
                                                            if (task.asFound.Count > 0)
                                                                lststep.isAsFound = task.asFound[steplstcnt].Equals(1) == true ? true : false;
                                                            else
                                                                lststep.isAsFound = false;
                                                            lststep.asFound = "";
                                                            lststep.asLeft = "";
                                                            if (task.additionalInformation.Count > 0)
                                                                lststep.isAdditionalInformation = task.additionalInformation[steplstcnt].Equals(1) == true ? true : false;
                                                            else
                                                                lststep.isAdditionalInformation = false;
                                                            lststep.additionalInformation = "";
                                                            lststep.files = new List<FileInfo>();

                                                            steps.Add(lststep);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // When the lengths differ, every step is again
                                                        // created with all flags off and empty values.
                                                        for (int steplstcnt = 0; steplstcnt < task.steps.Count; steplstcnt++)
                                                        {
                                                            steps.Add(new Steps
                                                            {
                                                                index = steplstcnt + 1,
                                                                step = task.steps[steplstcnt],
                                                                stepResult = StepResult,
                                                                comment = "",
                                                                followUp = "",
                                                                isAsLeft = false,
                                                                isAsFound = false,
                                                                asFound = "",
                                                                asLeft = "",
                                                                isAdditionalInformation = false,
                                                                additionalInformation = "",
                                                                files = new List<FileInfo>()
                                                            });
                                                        }
                                                    }

                                                    // Past-due entry. It shares the task reference and
                                                    // step rules of the upcoming ones, but its dates and
                                                    // work-order number come from the missed occurrence
                                                    // record instead of the tag.
                                                    MechanicalIntegrityTaskExecutionModel mitaskexecute = new MechanicalIntegrityTaskExecutionModel();
                                                    mitaskexecute.task = task;
                                                    mitaskexecute.steps = steps;
                                                    // The tag's value and key fill itemTag and
                                                    // equipmentId as for upcoming entries, so both kinds
                                                    // show the same tag for the same item.
                                                    mitaskexecute.itemTag = Itemtag.value;
                                                    mitaskexecute.equipmentId = Itemtag.key.ToString();
                                                    // The past-due color, distinct from the upcoming
                                                    // one.
                                                    mitaskexecute.color = "#f9dede";
                                                    // The work-order number comes from the notExecuted
                                                    // record, not from the tag, with ITPM replaced by WO
                                                    // as before.
                                                    mitaskexecute.taskId = oitemtags.taskId.Replace("ITPM", "WO");

                                                    // The description lookup follows the same rules as
                                                    // for upcoming entries and is keyed by this tag's
                                                    // key.
                                                    var tagdes = "-";
                                                    var tid = Itemtag.key.ToString();
                                                    // General equipment again skips the lookup and keeps
                                                    // the dash.
                                                    if (task.equipment != "General")
                                                    {
                                                        // Default query on the equipment-named document
                                                        // type, reading text.
                                                        IWhere query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("text")))
                                                        .From(DataSource.Database(CouchbaseReplicator.database))
                                                        .Where(Expression.Property("documentType").EqualTo(Expression.String(task.equipment))
                                                        .And(Expression.Property("id").EqualTo(Expression.String(tid))));

                                                        // The Specialty override reads genDescription from
                                                        // the same document type.
                                                        if (task.equipment == "Specialty")
                                                        {
                                                            query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("genDescription")))
                                                        .From(DataSource.Database(CouchbaseReplicator.database))
                                                        .Where(Expression.Property("documentType").EqualTo(Expression.String(task.equipment))
                                                        .And(Expression.Property("id").EqualTo(Expression.String(tid))));
                                                        }

                                                        // The safeguard override switches to CauseAndEffect
                                                        // documents and reads description.
                                                        if (task.equipment == "Critical Safeguards" || task.equipment == "Non-Critical Safeguards")
                                                        {
                                                            query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("description")))
                                                        .From(DataSource.Database(CouchbaseReplicator.database))
                                                        .Where(Expression.Property("documentType").EqualTo(Expression.String("CauseAndEffect"))
                                                        .And(Expression.Property("id").EqualTo(Expression.String(tid))));
                                                        }

                                                        // The Relief Devices override switches to
                                                        // ReliefSystem documents and reads description.
                                                        if (task.equipment == "Relief Devices")
                                                        {
                                                            query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("description")))
                                                        .From(DataSource.Database(CouchbaseReplicator.database))
                                                       .Where(Expression.Property("documentType").EqualTo(Expression.String("ReliefSystem"))
                                                        .And(Expression.Property("id").EqualTo(Expression.String(tid))));
                                                        }

                                                        // The first matching row supplies the description.
                                                        // No rows leave the dash.
                                                        var r = query1.Execute().AllResults();
                                                        if (r.Count > 0)
                                                        {
                                                            if (task.equipment == "Specialty")
                                                            {
                                                                // Specialty rows map to SpecialtyDesc. An empty
                                                                // genDescription gives the dash.
                                                                SpecialtyDesc desc = ResultSetExtensions.ToObject<SpecialtyDesc>(r[0]);
                                                                if (desc != null)
                                                                {
                                                                    if (!String.IsNullOrEmpty(desc.genDescription))
                                                                    {
                                                                        tagdes = desc.genDescription;
                                                                    }
                                                                    else
                                                                        tagdes = "-";
                                                                }
                                                                else
                                                                {
                                                                    tagdes = "-";
                                                                }
                                                            }
                                                            else if (task.equipment == "Relief Devices")
                                                            {
                                                                // Relief Devices map to the description-shaped type,
                                                                // with the dash for a missing value.
                                                                CriticalandnonCriticalDesc gdesc = ResultSetExtensions.ToObject<CriticalandnonCriticalDesc>(r[0]);
                                                                if (gdesc != null)
                                                                {
                                                                    if (!String.IsNullOrEmpty(gdesc.description))
                                                                    {
                                                                        tagdes = gdesc.description;
                                                                    }
                                                                    else
                                                                        tagdes = "-";
                                                                }
                                                                else
                                                                {
                                                                    tagdes = "-";
                                                                }
                                                            }
                                                            else if (task.equipment == "Critical Safeguards" || task.equipment == "Non-Critical Safeguards")
                                                            {
                                                                // Safeguard rows use the same mapping as relief
                                                                // devices.
                                                                CriticalandnonCriticalDesc gdesc = ResultSetExtensions.ToObject<CriticalandnonCriticalDesc>(r[0]);
                                                                if (gdesc != null)
                                                                {
                                                                    if (!String.IsNullOrEmpty(gdesc.description))
                                                                    {
                                                                        tagdes = gdesc.description;
                                                                    }
                                                                    else
                                                                        tagdes = "-";
                                                                }
                                                                else
                                                                {
                                                                    tagdes = "-";
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Any other equipment reads text through
                                                                // GeneralDesc.
                                                                GeneralDesc gdesc = Couchbase.Lite.ResultSetExtensions.ToObject<GeneralDesc>(r[0]);
                                                                if (gdesc != null)
                                                                {
                                                                    if (!String.IsNullOrEmpty(gdesc.text))
                                                                    {
                                                                        tagdes = gdesc.text;
                                                                    }
                                                                    else
                                                                        tagdes = "-";
                                                                }
                                                                else
                                                                {
                                                                    tagdes = "-";
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // The dash or the found description is stored for
                                                    // display.
                                                    mitaskexecute.tagDescription = tagdes;
                                                    // Both dates take the missed occurrence's
                                                    // pastExecutionDate, so the final sort places this
                                                    // entry by the date that was missed, not by the
                                                    // task's current due date.
                                                    mitaskexecute.executedDatePreset = oitemtags.pastExecutionDate;
                                                    mitaskexecute.taskDueDateMobile = oitemtags.pastExecutionDate;
                                                    // Marks the entry as past due, the counterpart of
                                                    // the false set on upcoming entries.
                                                    mitaskexecute.isPastDueTask = true;
                                                    // Links height uses its own variable but the same
                                                    // formula: two links give 2 × 35 + 50 = 120, and no
                                                    // links give 0.
                                                    if (mitaskexecute.task.linksToProcedure.Count > 0)
                                                    {
                                                        mitaskexecute.isLinktoProcedureVisible = true;
                                                        int newlinkCount = mitaskexecute.task.linksToProcedure.Count;
                                                        double calculatedval = 26 + 9;
                                                        dimentionHeightNew = (newlinkCount * calculatedval) + 50;
                                                    }
                                                    else
                                                    {
                                                        mitaskexecute.isLinktoProcedureVisible = false;
                                                        dimentionHeightNew = 0;
                                                    }
                                                    // PSI visibility, procedure visibility and step
                                                    // visibility follow the same rules as for upcoming
                                                    // entries.
                                                    if (mitaskexecute.task.equipment == "General")
                                                    {
                                                        mitaskexecute.isOpenPSIVisible = false;
                                                    }
                                                    else
                                                    {
                                                        mitaskexecute.isOpenPSIVisible = true;
                                                    }
                                                    // Whitespace-only procedure text again counts as
                                                    // present.
                                                    if (mitaskexecute.task.procedureText != null && mitaskexecute.task.procedureText != "" && !string.IsNullOrEmpty(mitaskexecute.task.procedureText))
                                                    {
                                                        mitaskexecute.isProcedureVisible = true;
                                                    }
                                                    else
                                                    {
                                                        mitaskexecute.isProcedureVisible = false;
                                                    }
                                                    // An empty step list hides the execute section here
                                                    // too.
                                                    if (mitaskexecute.steps.Count > 0)
                                                    {
                                                        mitaskexecute.isExecuteStepsVisible = true;
                                                    }
                                                    else
                                                    {
                                                        mitaskexecute.isExecuteStepsVisible = false;
                                                    }
                                                    // The height computed for this past-due entry is
                                                    // stored here.
                                                    mitaskexecute.heightOflinksToProcedure = dimentionHeightNew;
                                                    // Past-due entries of a task are appended after its
                                                    // upcoming entries. The final sort then mixes both
                                                    // kinds by date.
                                                    lstMechanicalIntegrityTasks.Add(mitaskexecute);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

            }
            // Upcoming and past-due entries are sorted together by executedDatePreset, then by the
            // WO task id for entries sharing a date. The result is a new list, and it is also
            // returned when a caught exception stopped processing early.
            return lstMechanicalIntegrityTasks.OrderBy(o => o.executedDatePreset).ThenBy(o => o.taskId).ToList();
        }


        /// <summary>
        /// Builds operator round execution entries for one user. Rounds come from OperatorRound
        /// documents of each active company. A round is kept when the user is responsible, it is
        /// neither deleted nor executed, and its schedule puts today inside its window. Each kept
        /// round becomes RoundItem rows, one per item tag of each section or one for a section
        /// without tags, each row carrying fresh RoundItems for the section's check items. The
        /// result is sorted by roundDueDate.
        /// </summary>
        public List<OperatorRoundExecutionModel> GetRoundsForResponsible(string userId)
        {
            // Shared value written as section index plus tag index inside the item loops. The
            // tagged and untagged rows set their own index from roundItems.Count instead.
            int RoundItemindex = 0;
            List<OperatorRoundModel> operatorRounds = new List<OperatorRoundModel>();
            List<OperatorRoundExecutionModel> departmentViewModels = new List<OperatorRoundExecutionModel>();
            try
            {
                List<string> activecmpids = new List<string>();
                // Each active company id drives one query. An empty list means nothing is queried,
                // and the empty result is returned.
                activecmpids = GetActiveCompanyOfCompany();
                if (activecmpids.Count > 0)
                {
                    foreach (var activecompanyid in activecmpids)
                    {
                        // The query itself filters on the OperatorRound document type, the exact
                        // company id and isDeleted equal to boolean false, so rounds with
                        // isDeleted true are not returned.
                        Couchbase.Lite.Query.IExpression expression = (((Expression.Property("documentType").EqualTo(Expression.String("OperatorRound")).And(Expression.Property("companyId").EqualTo(Expression.String(activecompanyid.ToString())))).And(Expression.Property("isDeleted").EqualTo(Expression.Boolean(false)))));
                        // Selects the whole document and its meta id, the same shape as the task
                        // query.
                        IQuery query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                                       .From(DataSource.Database(CouchbaseReplicator.database)).Where(expression);
                        // AllResults materializes the rows before any round is processed.
                        var rows = query.Execute().AllResults();

                        // Reset for each company. departmentViewModels accumulates the kept rounds
                        // across all companies.
                        operatorRounds = new List<OperatorRoundModel>();
                        foreach (var result in rows)
                        {

                            // As for tasks, the document body sits under the database-name key
                            // produced by SelectResult.All.
                            var dict = result.GetDictionary(CouchbaseReplicator.dbName);
                            var dict1 = dict.ToDictionary();
                            // A deserialization failure here is outside the per-round try block,
                            // so the outer catch ends the method with the rounds collected so far.
                            operatorRounds.Add(AppData.deserialize<OperatorRoundModel>(dict1));
                        }

                        // An empty company result skips straight to the next company.
                        if (operatorRounds.Count > 0)
                        {
                            foreach (OperatorRoundModel round in operatorRounds)
                            {
                                // Each round runs in its own try block. An exception drops that
                                // round before its model is added and continues with the next one.
                                try
                                {
                                    // Rounds whose personResponsibleIds lack the exact user id are
                                    // skipped.
                                    if (round.personResponsibleIds.Contains(userId))
                                    {
                                        // A null or empty currentExecutionDocumentId is normalised
                                        // to an empty string on the round object itself, before
                                        // the other checks, so every round attached to a result
                                        // holds a string there.
                                        if (string.IsNullOrEmpty(round.currentExecutionDocumentId))
                                        {
                                            round.currentExecutionDocumentId = "";
                                        }
                                        // isDeleted is checked again together with isExecuted. An
                                        // executed round produces no entry.
                                        if (round.isDeleted == false && round.isExecuted == false)
                                        {
                                            // Rows for this round. Its Count at any moment is the
                                            // index the next row will take, which the index fields
                                            // below rely on.
                                            ObservableCollection<RoundItem> roundItems = new ObservableCollection<RoundItem>();

                                            // Daily rounds use a same-day rule, Weekly and Monthly
                                            // rounds use a notice window, and a round with any
                                            // other frequency unit produces no entry.
                                            if (round.executionFrequencyUnit == "Daily")
                                            {
                                                // An exception while building a daily round is
                                                // caught here, so the round is dropped before its
                                                // model is added and processing goes on with the
                                                // next round.
                                                try
                                                {
                                                    // A daily round appears only on the local calendar
                                                    // day of its due date, and only when numberOfShifts
                                                    // is set. A round due tomorrow does not appear
                                                    // today, and one due yesterday no longer appears. A
                                                    // due string without an offset parses with
                                                    // unspecified kind, which ToLocalTime treats as UTC.
                                                    if (!String.IsNullOrEmpty(round.numberOfShifts) && DateTime.Now.Date == Convert.ToDateTime(round.roundDueDate).ToLocalTime().Date)
                                                    {
                                                        if (Convert.ToDateTime(round.roundDueDate).ToLocalTime().Date >= DateTime.Now.Date)
                                                        {
                                                            // Sections of the round are expanded in order, so
                                                            // rows follow the section order of the round
                                                            // document.
                                                            for (int item = 0; item < round.items.Count; item++)
                                                            {
                                                                List<ItemTag> itemTags = new List<ItemTag>();
                                                                // One row per item tag: a section with two tags
                                                                // yields two rows, each with its own copy of the
                                                                // section's check items.
                                                                for (int tag = 0; tag < round.items[item].itemTag.Count; tag++)
                                                                {
                                                                    // Fresh lists for each tag keep rows from sharing
                                                                    // ItemTag or RoundItems lists.
                                                                    itemTags = new List<ItemTag>();
                                                                    List<RoundItems> items = new List<RoundItems>();
                                                                    // Each check item of the section becomes a
                                                                    // RoundItems entry with empty data, comment and
                                                                    // actionItem, a 1-based actionitemindex, and index
                                                                    // set to roundItems.Count, which is the position the
                                                                    // row being built will take.
                                                                    for (int itm = 0; itm < round.items[item].items.Count; itm++)
                                                                    {
                                                                        if (round.items[item].itemType == "Equipment")
                                                                        {
                                                                            items.Add(new RoundItems
                                                                            {
                                                                                index = roundItems.Count,
                                                                                item = round.items[item].items[itm],
                                                                                data = "",
                                                                                comment = "",
                                                                                actionItem = "",
                                                                                actionitemindex = itm + 1
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            items.Add(new RoundItems
                                                                            {
                                                                                index = roundItems.Count,
                                                                                item = round.items[item].items[itm],
                                                                                data = "",
                                                                                comment = "",
                                                                                actionItem = "",
                                                                                actionitemindex = itm + 1
                                                                            });
                                                                        }
                                                                        // Records section index plus tag index; section 2
                                                                        // with tag 1 gives 3. The tagged rows built below
                                                                        // take their index from roundItems.Count instead.
                                                                        RoundItemindex = item + tag;
                                                                    }
                                                                    if (round.items[item].itemTag.Count == 0)
                                                                    {
                                                                        if (tag == 1)
                                                                        {
                                                                            break;
                                                                        }
                                                                        itemTags.Add(new ItemTag
                                                                        {
                                                                            id = round.items[item].itemTag[tag].id,
                                                                            tagname = round.items[item].itemTag[tag].tagname
                                                                        });
                                                                        ItemTag itemTag = itemTags[0];
                                                                        if (round.items[item].itemType == "Equipment")
                                                                        {
                                                                            string tagdes = "-";
                                                                            if (round.items[item].equipmentName != "General")
                                                                            {
                                                                                IWhere query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("text")))
                                                                                .From(DataSource.Database(CouchbaseReplicator.database))
                                                                                .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                                .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));
                                                                                if (round.items[item].equipmentName == "Specialty")
                                                                                {
                                                                                    query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("genDescription")))
                                                                                .From(DataSource.Database(CouchbaseReplicator.database))
                                                                                .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                                .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));
                                                                                }
                                                                                var r = query1.Execute().AllResults();
                                                                                if (r.Count > 0)
                                                                                {
                                                                                    if (round.items[item].equipmentName == "Specialty")
                                                                                    {
                                                                                        SpecialtyDesc desc = ResultSetExtensions.ToObject<SpecialtyDesc>(r[0]);
                                                                                        if (desc != null)
                                                                                        {
                                                                                            if (!String.IsNullOrEmpty(desc.genDescription))
                                                                                            {
                                                                                                tagdes = desc.genDescription;
                                                                                            }
                                                                                            else
                                                                                                tagdes = "-";
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            tagdes = "-";
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        GeneralDesc gdesc = Couchbase.Lite.ResultSetExtensions.ToObject<GeneralDesc>(r[0]);
                                                                                        if (gdesc != null)
                                                                                        {
                                                                                            if (!String.IsNullOrEmpty(gdesc.text))
                                                                                            {
                                                                                                tagdes = gdesc.text;
                                                                                            }
                                                                                            else
                                                                                                tagdes = "-";
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            tagdes = "-";
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }

                                                                            roundItems.Add(new RoundItem
                                                                            {
                                                                                text = tagdes,
                                                                                areaName = round.items[item].areaName,
                                                                                equipmentName = round.items[item].equipmentName,
                                                                                items = items,
                                                                                itemTag = itemTag,
                                                                                itemType = round.items[item].itemType,
                                                                                RoundItemindex = RoundItemindex,
                                                                                isvisibleOutofserviceandoffstck = true,
                                                                                IsOutofserviceImageSource = "unchecked_checkbox.png"
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            roundItems.Add(new RoundItem
                                                                            {
                                                                                text = "",
                                                                                areaName = round.items[item].areaName,
                                                                                equipmentName = round.items[item].equipmentName,
                                                                                items = items,
                                                                                itemTag = itemTag,
                                                                                itemType = round.items[item].itemType,
                                                                                RoundItemindex = RoundItemindex,
                                                                                isvisibleOutofserviceandoffstck = false
                                                                            });
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Tags of Other sections get an empty label. Every
                                                                        // other item type is labelled Item Tag:.
                                                                        if (round.items[item].itemType == "Other")
                                                                        {
                                                                            itemTags.Add(new ItemTag
                                                                            {
                                                                                id = round.items[item].itemTag[tag].id,
                                                                                tagname = round.items[item].itemTag[tag].tagname,
                                                                                tagLabel = ""
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            itemTags.Add(new ItemTag
                                                                            {
                                                                                id = round.items[item].itemTag[tag].id,
                                                                                tagname = round.items[item].itemTag[tag].tagname,
                                                                                tagLabel = "Item Tag: "
                                                                            });
                                                                        }

                                                                        // Captured before the row is added, so it equals the
                                                                        // row's position in roundItems and matches the index
                                                                        // stored in its RoundItems. If the first section has
                                                                        // two tags and three check items, it yields rows 0
                                                                        // and 1, whose items carry index 0 or 1 respectively
                                                                        // and actionitemindex 1 to 3.
                                                                        int taggedItemIndex = roundItems.Count;
                                                                        // The single tag built above is the one attached to
                                                                        // the row.
                                                                        ItemTag itemTag = itemTags[0];

                                                                        // Equipment rows get a looked-up description and the
                                                                        // out-of-service controls. Other item types get
                                                                        // neither.
                                                                        if (round.items[item].itemType == "Equipment")
                                                                        {
                                                                            string tagdes = "-";
                                                                            // General equipment skips the lookup, so its row
                                                                            // text stays a dash.
                                                                            if (round.items[item].equipmentName != "General")
                                                                            {
                                                                                // Looks up the document whose type is the section's
                                                                                // equipment name and whose id is the tag id, reading
                                                                                // text. Rounds only special-case Specialty, not the
                                                                                // safeguard or relief-device types that tasks
                                                                                // handle.
                                                                                IWhere query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("text")))
                                                                                .From(DataSource.Database(CouchbaseReplicator.database))
                                                                                .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                                .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));

                                                                                // Specialty keeps its description in genDescription,
                                                                                // so the query is replaced to read that property.
                                                                                if (round.items[item].equipmentName == "Specialty")
                                                                                {
                                                                                    query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("genDescription")))
                                                                                .From(DataSource.Database(CouchbaseReplicator.database))
                                                                                .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                                .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));
                                                                                }

                                                                                // The first row wins. With no rows the dash remains.
                                                                                var r = query1.Execute().AllResults();
                                                                                if (r.Count > 0)
                                                                                {
                                                                                    if (round.items[item].equipmentName == "Specialty")
                                                                                    {
                                                                                        // A null mapping or an empty genDescription keeps
                                                                                        // the dash.
                                                                                        SpecialtyDesc desc = ResultSetExtensions.ToObject<SpecialtyDesc>(r[0]);
                                                                                        if (desc != null)
                                                                                        {
                                                                                            if (!String.IsNullOrEmpty(desc.genDescription))
                                                                                            {
                                                                                                tagdes = desc.genDescription;
                                                                                            }
                                                                                            else
                                                                                                tagdes = "-";
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            tagdes = "-";
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // Other equipment maps its text property through
                                                                                        // GeneralDesc, with the dash as fallback.
                                                                                        GeneralDesc gdesc = Couchbase.Lite.ResultSetExtensions.ToObject<GeneralDesc>(r[0]);
                                                                                        if (gdesc != null)
                                                                                        {
                                                                                            if (!String.IsNullOrEmpty(gdesc.text))
                                                                                            {
                                                                                                tagdes = gdesc.text;
                                                                                            }
                                                                                            else
                                                                                                tagdes = "-";
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            tagdes = "-";
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }

                                                                            // Equipment row: description text, the section's
                                                                            // area and equipment names, its check items and tag,
                                                                            // out-of-service controls visible, and the unchecked
                                                                            // checkbox image as their starting state.
                                                                            roundItems.Add(new RoundItem
                                                                            {
                                                                                text = tagdes,
                                                                                areaName = round.items[item].areaName,
                                                                                equipmentName = round.items[item].equipmentName,
                                                                                items = items,
                                                                                itemTag = itemTag,
                                                                                itemType = round.items[item].itemType,
                                                                                RoundItemindex = taggedItemIndex,
                                                                                isvisibleOutofserviceandoffstck = true,
                                                                                IsOutofserviceImageSource = "unchecked_checkbox.png"
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            // Non-equipment row: blank text and hidden
                                                                            // out-of-service controls. IsOutofserviceImageSource
                                                                            // is left unset.
                                                                            roundItems.Add(new RoundItem
                                                                            {
                                                                                text = "",
                                                                                areaName = round.items[item].areaName,
                                                                                equipmentName = round.items[item].equipmentName,
                                                                                items = items,
                                                                                itemTag = itemTag,
                                                                                itemType = round.items[item].itemType,
                                                                                RoundItemindex = taggedItemIndex,
                                                                                isvisibleOutofserviceandoffstck = false
                                                                            });
                                                                        }
                                                                    }
                                                                }
                                                                // A section without tags still yields exactly one
                                                                // row, so its check items still appear. That row
                                                                // carries a tag whose id and tagname are null.
                                                                if (round.items[item].itemTag.Count == 0)
                                                                {
                                                                    itemTags.Add(new ItemTag
                                                                    {
                                                                        id = null,
                                                                        tagname = null
                                                                    });
                                                                    ItemTag itemTag = itemTags[0];
                                                                    // Check items are built as for tagged rows, with
                                                                    // index equal to the position this row will take.
                                                                    List<RoundItems> items = new List<RoundItems>();
                                                                    for (int itm = 0; itm < round.items[item].items.Count; itm++)
                                                                    {
                                                                        if (round.items[item].itemType == "Equipment")
                                                                        {
                                                                            items.Add(new RoundItems
                                                                            {
                                                                                index = roundItems.Count,
                                                                                item = round.items[item].items[itm],
                                                                                data = "",
                                                                                comment = "",
                                                                                actionItem = "",
                                                                                actionitemindex = itm + 1
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            items.Add(new RoundItems
                                                                            {
                                                                                index = roundItems.Count,
                                                                                item = round.items[item].items[itm],
                                                                                data = "",
                                                                                comment = "",
                                                                                actionItem = "",
                                                                                actionitemindex = itm + 1
                                                                            });
                                                                        }
                                                                    }
                                                                    // Captured before adding. With the two tagged rows
                                                                    // of the earlier example, a second section without
                                                                    // tags becomes row 2 and its items carry index 2.
                                                                    int untaggedItemIndex = roundItems.Count;
                                                                    // Equipment sections without tags still run a
                                                                    // description lookup, keyed by the null tag id,
                                                                    // unless the equipment is General.
                                                                    if (round.items[item].itemType == "Equipment")
                                                                    {
                                                                        string tagdes = "-";
                                                                        // General equipment again skips the lookup.
                                                                        if (round.items[item].equipmentName != "General")
                                                                        {
                                                                            IWhere query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("text")))
                                                                                 .From(DataSource.Database(CouchbaseReplicator.database))
                                                                                 .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                                 .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));
                                                                            if (round.items[item].equipmentName == "Specialty")
                                                                            {
                                                                                query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("genDescription")))
                                                                                .From(DataSource.Database(CouchbaseReplicator.database))
                                                                                .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                                .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));
                                                                            }

                                                                            // As before, the first row's text, or genDescription
                                                                            // for Specialty, becomes the row text.
                                                                            var r = query1.Execute().AllResults();
                                                                            if (r.Count > 0)
                                                                            {
                                                                                if (round.items[item].equipmentName == "Specialty")
                                                                                {
                                                                                    // Specialty mapping with the dash fallback.
                                                                                    SpecialtyDesc desc = ResultSetExtensions.ToObject<SpecialtyDesc>(r[0]);
                                                                                    if (desc != null)
                                                                                    {
                                                                                        if (!String.IsNullOrEmpty(desc.genDescription))
                                                                                        {
                                                                                            tagdes = desc.genDescription;
                                                                                        }
                                                                                        else
                                                                                            tagdes = "-";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        tagdes = "-";
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Other equipment mapping with the dash fallback.
                                                                                    GeneralDesc gdesc = Couchbase.Lite.ResultSetExtensions.ToObject<GeneralDesc>(r[0]);
                                                                                    if (gdesc != null)
                                                                                    {
                                                                                        if (!String.IsNullOrEmpty(gdesc.text))
                                                                                        {
                                                                                            tagdes = gdesc.text;
                                                                                        }
                                                                                        else
                                                                                            tagdes = "-";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        tagdes = "-";
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        // Untagged equipment row, with the same display
                                                                        // defaults as tagged equipment rows.
                                                                        roundItems.Add(new RoundItem
                                                                        {
                                                                            text = tagdes,
                                                                            areaName = round.items[item].areaName,
                                                                            equipmentName = round.items[item].equipmentName,
                                                                            items = items,
                                                                            itemTag = itemTag,
                                                                            itemType = round.items[item].itemType,
                                                                            RoundItemindex = untaggedItemIndex,
                                                                            isvisibleOutofserviceandoffstck = true,
                                                                            IsOutofserviceImageSource = "unchecked_checkbox.png"
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        // Untagged non-equipment row, with blank text and
                                                                        // hidden controls.
                                                                        roundItems.Add(new RoundItem
                                                                        {
                                                                            text = "",
                                                                            areaName = round.items[item].areaName,
                                                                            equipmentName = round.items[item].equipmentName,
                                                                            items = items,
                                                                            itemTag = itemTag,
                                                                            itemType = round.items[item].itemType,
                                                                            RoundItemindex = untaggedItemIndex,
                                                                            isvisibleOutofserviceandoffstck = false
                                                                        });
                                                                    }
                                                                }
                                                            }

                                                            // One execution model per kept round, carrying the
                                                            // round, its id, its creation date and all rows
                                                            // built above. A round with no sections still gets a
                                                            // model with an empty item list.
                                                            OperatorRoundExecutionModel operatorRoundExecutionModel = new OperatorRoundExecutionModel() { round = round, id = round.id, dateCreated = round.dateCreated, items = roundItems };
                                                            // The preset execution date is the round's due date,
                                                            // and isPastDueRound is false for every entry this
                                                            // method makes.
                                                            operatorRoundExecutionModel.executedDatePreset = round.roundDueDate;
                                                            operatorRoundExecutionModel.isPastDueRound = false;
                                                            // Added only after every row was built, so a failure
                                                            // part-way leaves no partial round in the result.
                                                            departmentViewModels.Add(operatorRoundExecutionModel);
                                                        }
                                                    }
                                                }
                                                catch (Exception)
                                                {

                                                }
                                            }
                                            else if (round.executionFrequencyUnit == "Weekly" || round.executionFrequencyUnit == "Monthly")
                                            {
                                                // For Weekly and Monthly rounds the notice window
                                                // starts noticeToDashboard units before the due
                                                // date.
                                                DateTime date = Convert.ToDateTime(round.roundDueDate);
                                                // Notice units here are Daily, Weekly and Monthly,
                                                // unlike the lower-case units used for tasks. Any
                                                // other unit leaves the window starting on the due
                                                // date.
                                                if (round.noticeToDashboardUnit == "Daily")
                                                {
                                                    date = date.AddDays(-Convert.ToInt32(round.noticeToDashboard));
                                                }
                                                else if (round.noticeToDashboardUnit == "Weekly")
                                                {
                                                    // Weekly notice counts seven days per unit: a notice
                                                    // of 2 moves the start back 14 days.
                                                    date = date.AddDays(-(Convert.ToInt32(round.noticeToDashboard) * 7));
                                                }
                                                else if (round.noticeToDashboardUnit == "Monthly")
                                                {
                                                    // Monthly notice subtracts calendar months.
                                                    // AddMonths clamps the day, so one month before the
                                                    // 31st lands on the last day of a shorter month.
                                                    date = date.AddMonths(-Convert.ToInt32(round.noticeToDashboard));
                                                }
                                                // Both ends of the window are compared as local
                                                // calendar dates against DateTime.Now, so the round
                                                // appears from the notice start up to and including
                                                // the due day. Due in 10 days with a 2-week notice
                                                // starts 4 days ago, so it shows; due in 20 days
                                                // does not show yet.
                                                if (DateTime.Now.Date >= date.ToLocalTime().Date)
                                                {
                                                    // A round whose due date has passed is excluded, and
                                                    // this method builds no past-due round entries.
                                                    if (Convert.ToDateTime(round.roundDueDate).ToLocalTime().Date >= DateTime.Now.Date)
                                                    {
                                                        // Rows are built as for daily rounds: one per tag,
                                                        // or one for a section without tags.
                                                        for (int item = 0; item < round.items.Count; item++)
                                                        {
                                                            List<ItemTag> itemTags = new List<ItemTag>();
                                                            // Each tag of the section yields its own row with
                                                            // its own check items.
                                                            for (int tag = 0; tag < round.items[item].itemTag.Count; tag++)
                                                            {
                                                                // New lists per tag, so rows of the same section
                                                                // share no lists.
                                                                itemTags = new List<ItemTag>();
                                                                List<RoundItems> items = new List<RoundItems>();
                                                                // Check items get empty values, 1-based
                                                                // actionitemindex, and index equal to the position
                                                                // of the row about to be added.
                                                                for (int itm = 0; itm < round.items[item].items.Count; itm++)
                                                                {
                                                                    if (round.items[item].itemType == "Equipment")
                                                                    {
                                                                        items.Add(new RoundItems
                                                                        {
                                                                            index = roundItems.Count,
                                                                            item = round.items[item].items[itm],
                                                                            data = "",
                                                                            comment = "",
                                                                            actionItem = "",
                                                                            actionitemindex = itm + 1
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        items.Add(new RoundItems
                                                                        {
                                                                            index = roundItems.Count,
                                                                            item = round.items[item].items[itm],
                                                                            data = "",
                                                                            comment = "",
                                                                            actionItem = "",
                                                                            actionitemindex = itm + 1
                                                                        });
                                                                    }
                                                                    // The same section-plus-tag value as in the daily
                                                                    // path.
                                                                    RoundItemindex = item + tag;
                                                                }
                                                                if (round.items[item].itemTag.Count == 0)
                                                                {
                                                                    if (tag == 1)
                                                                    {
                                                                        break;
                                                                    }
                                                                    itemTags.Add(new ItemTag
                                                                    {
                                                                        id = round.items[item].itemTag[tag].id,
                                                                        tagname = round.items[item].itemTag[tag].tagname
                                                                    });
                                                                    ItemTag itemTag = itemTags[0];
                                                                    if (round.items[item].itemType == "Equipment")
                                                                    {
                                                                        string tagdes = "-";
                                                                        if (round.items[item].equipmentName != "General")
                                                                        {
                                                                            IWhere query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("text")))
                                                                            .From(DataSource.Database(CouchbaseReplicator.database))
                                                                            .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                            .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));
                                                                            if (round.items[item].equipmentName == "Specialty")
                                                                            {
                                                                                query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("genDescription")))
                                                                            .From(DataSource.Database(CouchbaseReplicator.database))
                                                                            .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                            .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));
                                                                            }

                                                                            var r = query1.Execute().AllResults();
                                                                            if (r.Count > 0)
                                                                            {
                                                                                if (round.items[item].equipmentName == "Specialty")
                                                                                {
                                                                                    SpecialtyDesc desc = ResultSetExtensions.ToObject<SpecialtyDesc>(r[0]);
                                                                                    if (desc != null)
                                                                                    {
                                                                                        if (!String.IsNullOrEmpty(desc.genDescription))
                                                                                        {
                                                                                            tagdes = desc.genDescription;
                                                                                        }
                                                                                        else
                                                                                            tagdes = "-";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        tagdes = "-";
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    GeneralDesc gdesc = Couchbase.Lite.ResultSetExtensions.ToObject<GeneralDesc>(r[0]);
                                                                                    if (gdesc != null)
                                                                                    {
                                                                                        if (!String.IsNullOrEmpty(gdesc.text))
                                                                                        {
                                                                                            tagdes = gdesc.text;
                                                                                        }
                                                                                        else
                                                                                            tagdes = "-";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        tagdes = "-";
                                                                                    }
                                                                                }
                                                                            }
                                                                        }

                                                                        roundItems.Add(new RoundItem
                                                                        {
                                                                            text = tagdes,
                                                                            areaName = round.items[item].areaName,
                                                                            equipmentName = round.items[item].equipmentName,
                                                                            items = items,
                                                                            itemTag = itemTag,
                                                                            itemType = round.items[item].itemType,
                                                                            RoundItemindex = RoundItemindex,
                                                                            isvisibleOutofserviceandoffstck = true,
                                                                            IsOutofserviceImageSource = "unchecked_checkbox.png"
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        roundItems.Add(new RoundItem
                                                                        {
                                                                            text = "",
                                                                            areaName = round.items[item].areaName,
                                                                            equipmentName = round.items[item].equipmentName,
                                                                            items = items,
                                                                            itemTag = itemTag,
                                                                            itemType = round.items[item].itemType,
                                                                            RoundItemindex = RoundItemindex,
                                                                            isvisibleOutofserviceandoffstck = false
                                                                        });
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Same label rule as the daily path: empty for
                                                                    // Other, Item Tag: for the rest.
                                                                    if (round.items[item].itemType == "Other")
                                                                    {
                                                                        itemTags.Add(new ItemTag
                                                                        {
                                                                            id = round.items[item].itemTag[tag].id,
                                                                            tagname = round.items[item].itemTag[tag].tagname,
                                                                            tagLabel = ""
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        itemTags.Add(new ItemTag
                                                                        {
                                                                            id = round.items[item].itemTag[tag].id,
                                                                            tagname = round.items[item].itemTag[tag].tagname,
                                                                            tagLabel = "Item Tag: "
                                                                        });
                                                                    }

                                                                    // Position the row will take, captured before it is
                                                                    // added, so it matches its items' index.
                                                                    int taggedItemIndex = roundItems.Count;
                                                                    itemTags.Add(new ItemTag
                                                                    {
                                                                        id = round.items[item].itemTag[tag].id,
                                                                        tagname = round.items[item].itemTag[tag].tagname
                                                                    });
                                                                    // The labelled tag added first is the one attached
                                                                    // to the row.
                                                                    ItemTag itemTag = itemTags[0];

                                                                    // Equipment rows get the description lookup and
                                                                    // out-of-service controls, as in the daily path.
                                                                    if (round.items[item].itemType == "Equipment")
                                                                    {
                                                                        string tagdes = "-";
                                                                        // General equipment skips the lookup and keeps the
                                                                        // dash.
                                                                        if (round.items[item].equipmentName != "General")
                                                                        {
                                                                            // Default lookup reads text from the equipment-named
                                                                            // document with the tag's id.
                                                                            IWhere query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("text")))
                                                                            .From(DataSource.Database(CouchbaseReplicator.database))
                                                                            .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                            .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));

                                                                            // Specialty switches the query to genDescription.
                                                                            if (round.items[item].equipmentName == "Specialty")
                                                                            {
                                                                                query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("genDescription")))
                                                                            .From(DataSource.Database(CouchbaseReplicator.database))
                                                                            .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                            .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));
                                                                            }

                                                                            // The first row supplies the description. No rows
                                                                            // keep the dash.
                                                                            var r = query1.Execute().AllResults();
                                                                            if (r.Count > 0)
                                                                            {
                                                                                if (round.items[item].equipmentName == "Specialty")
                                                                                {
                                                                                    // Specialty mapping, falling back to the dash when
                                                                                    // the value is missing.
                                                                                    SpecialtyDesc desc = ResultSetExtensions.ToObject<SpecialtyDesc>(r[0]);
                                                                                    if (desc != null)
                                                                                    {
                                                                                        if (!String.IsNullOrEmpty(desc.genDescription))
                                                                                        {
                                                                                            tagdes = desc.genDescription;
                                                                                        }
                                                                                        else
                                                                                            tagdes = "-";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        tagdes = "-";
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Other equipment reads text through GeneralDesc.
                                                                                    GeneralDesc gdesc = Couchbase.Lite.ResultSetExtensions.ToObject<GeneralDesc>(r[0]);
                                                                                    if (gdesc != null)
                                                                                    {
                                                                                        if (!String.IsNullOrEmpty(gdesc.text))
                                                                                        {
                                                                                            tagdes = gdesc.text;
                                                                                        }
                                                                                        else
                                                                                            tagdes = "-";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        tagdes = "-";
                                                                                    }
                                                                                }
                                                                            }
                                                                        }

                                                                        // Tagged equipment row with visible out-of-service
                                                                        // controls and the unchecked image.
                                                                        roundItems.Add(new RoundItem
                                                                        {
                                                                            text = tagdes,
                                                                            areaName = round.items[item].areaName,
                                                                            equipmentName = round.items[item].equipmentName,
                                                                            items = items,
                                                                            itemTag = itemTag,
                                                                            itemType = round.items[item].itemType,
                                                                            RoundItemindex = taggedItemIndex,
                                                                            isvisibleOutofserviceandoffstck = true,
                                                                            IsOutofserviceImageSource = "unchecked_checkbox.png"
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        // Tagged non-equipment row with blank text and
                                                                        // hidden controls.
                                                                        roundItems.Add(new RoundItem
                                                                        {
                                                                            text = "",
                                                                            areaName = round.items[item].areaName,
                                                                            equipmentName = round.items[item].equipmentName,
                                                                            items = items,
                                                                            itemTag = itemTag,
                                                                            itemType = round.items[item].itemType,
                                                                            RoundItemindex = taggedItemIndex,
                                                                            isvisibleOutofserviceandoffstck = false
                                                                        });
                                                                    }
                                                                }
                                                            }
                                                            // Untagged sections of Weekly and Monthly rounds
                                                            // produce the same single row as in the daily path.
                                                            if (round.items[item].itemTag.Count == 0)
                                                            {
                                                                // The placeholder tag has null id and tagname.
                                                                itemTags.Add(new ItemTag
                                                                {
                                                                    id = null,
                                                                    tagname = null
                                                                });
                                                                ItemTag itemTag = itemTags[0];
                                                                // Check items are indexed to the position of the row
                                                                // about to be added.
                                                                List<RoundItems> items = new List<RoundItems>();
                                                                for (int itm = 0; itm < round.items[item].items.Count; itm++)
                                                                {
                                                                    if (round.items[item].itemType == "Equipment")
                                                                    {
                                                                        items.Add(new RoundItems
                                                                        {
                                                                            index = roundItems.Count,
                                                                            item = round.items[item].items[itm],
                                                                            data = "",
                                                                            comment = "",
                                                                            actionItem = "",
                                                                            actionitemindex = itm + 1
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        items.Add(new RoundItems
                                                                        {
                                                                            index = roundItems.Count,
                                                                            item = round.items[item].items[itm],
                                                                            data = "",
                                                                            comment = "",
                                                                            actionItem = "",
                                                                            actionitemindex = itm + 1
                                                                        });
                                                                    }
                                                                }
                                                                // Captured before adding, so it equals the row's
                                                                // final position.
                                                                int untaggedItemIndex = roundItems.Count;
                                                                // Equipment sections without tags still get a
                                                                // lookup, keyed by the null id, unless the equipment
                                                                // is General.
                                                                if (round.items[item].itemType == "Equipment")
                                                                {
                                                                    string tagdes = "-";
                                                                    // No query for General equipment.
                                                                    if (round.items[item].equipmentName != "General")
                                                                    {
                                                                        IWhere query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("text")))
                                                                             .From(DataSource.Database(CouchbaseReplicator.database))
                                                                             .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                             .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));

                                                                        if (round.items[item].equipmentName == "Specialty")
                                                                        {
                                                                            query1 = QueryBuilder.Select(SelectResult.Expression(Expression.Property("genDescription")))
                                                                            .From(DataSource.Database(CouchbaseReplicator.database))
                                                                            .Where(Expression.Property("documentType").EqualTo(Expression.String(round.items[item].equipmentName))
                                                                            .And(Expression.Property("id").EqualTo(Expression.String(itemTag.id))));
                                                                        }

                                                                        // The first row's value, if any, replaces the dash.
                                                                        var r = query1.Execute().AllResults();
                                                                        if (r.Count > 0)
                                                                        {
                                                                            if (round.items[item].equipmentName == "Specialty")
                                                                            {
                                                                                // Specialty mapping with the dash fallback.
                                                                                SpecialtyDesc desc = ResultSetExtensions.ToObject<SpecialtyDesc>(r[0]);
                                                                                if (desc != null)
                                                                                {
                                                                                    if (!String.IsNullOrEmpty(desc.genDescription))
                                                                                    {
                                                                                        tagdes = desc.genDescription;
                                                                                    }
                                                                                    else
                                                                                        tagdes = "-";
                                                                                }
                                                                                else
                                                                                {
                                                                                    tagdes = "-";
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // Text mapping for the remaining equipment.
                                                                                GeneralDesc gdesc = Couchbase.Lite.ResultSetExtensions.ToObject<GeneralDesc>(r[0]);
                                                                                if (gdesc != null)
                                                                                {
                                                                                    if (!String.IsNullOrEmpty(gdesc.text))
                                                                                    {
                                                                                        tagdes = gdesc.text;
                                                                                    }
                                                                                    else
                                                                                        tagdes = "-";
                                                                                }
                                                                                else
                                                                                {
                                                                                    tagdes = "-";
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    // Untagged equipment row with the standard equipment
                                                                    // display defaults.
                                                                    roundItems.Add(new RoundItem
                                                                    {
                                                                        text = tagdes,
                                                                        areaName = round.items[item].areaName,
                                                                        equipmentName = round.items[item].equipmentName,
                                                                        items = items,
                                                                        itemTag = itemTag,
                                                                        itemType = round.items[item].itemType,
                                                                        RoundItemindex = untaggedItemIndex,
                                                                        isvisibleOutofserviceandoffstck = true,
                                                                        IsOutofserviceImageSource = "unchecked_checkbox.png"
                                                                    });
                                                                }
                                                                else
                                                                {
                                                                    // Untagged non-equipment row with blank text and
                                                                    // hidden controls.
                                                                    roundItems.Add(new RoundItem
                                                                    {
                                                                        text = "",
                                                                        areaName = round.items[item].areaName,
                                                                        equipmentName = round.items[item].equipmentName,
                                                                        items = items,
                                                                        itemTag = itemTag,
                                                                        itemType = round.items[item].itemType,
                                                                        RoundItemindex = untaggedItemIndex,
                                                                        isvisibleOutofserviceandoffstck = false
                                                                    });
                                                                }
                                                            }
                                                        }

                                                        // Model for a Weekly or Monthly round, built like
                                                        // the daily one from the round and its rows.
                                                        OperatorRoundExecutionModel operatorRoundExecutionModel = new OperatorRoundExecutionModel() { round = round, id = round.id, dateCreated = round.dateCreated, items = roundItems };
                                                        // Due date as preset, not past due, matching the
                                                        // daily path.
                                                        operatorRoundExecutionModel.executedDatePreset = round.roundDueDate;
                                                        operatorRoundExecutionModel.isPastDueRound = false;
                                                        // Appended only after all rows were built without an
                                                        // exception.
                                                        departmentViewModels.Add(operatorRoundExecutionModel);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

            }
            // A non-empty result is sorted by the round's due date. OrderBy is stable, so rounds
            // with equal due dates keep their query and company order.
            if (departmentViewModels.Count > 0)
            {
                return departmentViewModels.OrderBy(o => o.round.roundDueDate).ToList();
            }
            // An empty list is returned as is, including when an exception ended processing before
            // any round was added.
            return departmentViewModels;
        }

    }
}
