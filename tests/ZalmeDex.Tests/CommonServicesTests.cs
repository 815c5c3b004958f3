/*
 * Seeds the local Couchbase database through TestApp with task and round documents for one
 * logged-in user, then checks which of them CommonServices returns for that user. Each test calls
 * FreshDatabase and LoggedIn before any Save, so the queries see only the documents saved here.
 * The Task and Round builders fill every field the queries read and take only the values that
 * differ as parameters.
 */
using System.Linq;
using Xunit;
using ZalmeDex;
using ZalmeDex.Services;

namespace ZalmeDex.Tests
{
    // The rules the task and round lists rest on, over documents in the local Couchbase database.
    public class CommonServicesTests
    {
        /// <summary>
        /// Builds a task document with a single item tag; notExecuted carries any past-due entries,
        /// and the tag's taskId is "ITPM-" followed by the id argument.
        /// </summary>
        static object Task(string id, string tag, string due, string user, params object[] notExecuted) => new
        {
            documentType = "Mechanical Integrity Task", companyId = "c1", equipment = "General", isActive = true, isDeleted = false,
            taskDueDate = due, noticeToDashboard = "10", noticeToDashboardUnit = "days", personResponsibleIds = new[] { user },
            itemTags = new[] { new { key = System.Guid.NewGuid(), value = tag, isExecuted = false, taskId = "ITPM-" + id, notExecuted } }
        };

        [Fact]
        public void TasksForResponsible_are_the_due_and_past_due_tasks_of_the_user()
        {
            TestApp.FreshDatabase();
            TestApp.LoggedIn("u1", "demo.user", "User", "c1");
            TestApp.Save("t1", Task("1", "DUE-IN-NOTICE", TestApp.Day(5), "u1"));
            TestApp.Save("t2", Task("2", "NOT-YET-DUE", TestApp.Day(30), "u1"));
            // Its due date is 30 days out, well past the 10-day notice, so only its notExecuted
            // entry, dated three days ago, can make it a past-due task.
            TestApp.Save("t3", Task("3", "PAST-DUE", TestApp.Day(30), "u1", new { pastExecutionDate = TestApp.Day(-3), taskId = "ITPM-3" }));
            TestApp.Save("t4", Task("4", "OTHER-USER", TestApp.Day(5), "u2"));

            var tasks = new CommonServices().GetTasksForResponsible("u1");

            // The past-due task comes before the one due within notice; the task due in 30 days
            // and the task of user u2 are left out.
            Assert.Equal(new[] { "PAST-DUE", "DUE-IN-NOTICE" }, tasks.Select(t => t.itemTag));
            Assert.True(tasks[0].isPastDueTask);
            Assert.False(tasks[1].isPastDueTask);
            // The returned taskId is "WO-1", not the "ITPM-1" stored on the tag.
            Assert.Equal("WO-1", tasks[1].taskId);
        }

        /// <summary>
        /// Every round belongs to u1 and has a notice window of one week; the executed and deleted
        /// flags default to false.
        /// </summary>
        static object Round(string title, string unit, string due, bool executed = false, bool deleted = false) => new
        {
            documentType = "OperatorRound", companyId = "c1", title, executionFrequencyUnit = unit, roundDueDate = due,
            numberOfShifts = "2", noticeToDashboard = "1", noticeToDashboardUnit = "Weekly", personResponsibleIds = new[] { "u1" },
            isExecuted = executed, isDeleted = deleted, items = new object[0]
        };

        [Fact]
        public void RoundsForResponsible_are_the_rounds_due_now()
        {
            TestApp.FreshDatabase();
            TestApp.LoggedIn("u1", "demo.user", "User", "c1");
            TestApp.Save("r1", Round("Daily today", "Daily", TestApp.Day(0)));
            TestApp.Save("r2", Round("Daily tomorrow", "Daily", TestApp.Day(1)));
            TestApp.Save("r3", Round("Weekly in notice", "Weekly", TestApp.Day(3)));
            TestApp.Save("r4", Round("Weekly later", "Weekly", TestApp.Day(20)));
            TestApp.Save("r5", Round("Executed", "Daily", TestApp.Day(0), executed: true));
            TestApp.Save("r6", Round("Deleted", "Weekly", TestApp.Day(3), deleted: true));

            var rounds = new CommonServices().GetRoundsForResponsible("u1");

            // Sorting by title keeps the check independent of the service's order; the daily round
            // due tomorrow, the weekly one due in 20 days, and the executed and deleted rounds all
            // drop out.
            Assert.Equal(new[] { "Daily today", "Weekly in notice" }, rounds.Select(r => r.round.title).OrderBy(t => t));
        }
    }
}
