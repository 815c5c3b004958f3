/*
 * Defines an operator round: title, location, frequency as value and unit strings, the items to
 * visit, responsible people, start and due dates, and ownership and audit fields. History is kept
 * in completedRounds, previousRoundExecuted and the executed and notExecuted status lists, none of
 * which is kept in step with the others here.
 */
using System.Collections.Generic;

namespace ZalmeDex
{
    public class OperatorRoundModel
    {
        public string id { get; set; }
        public string documentType => "OperatorRound";
        public string currentExecutionDocumentId { get; set; }
        public string title { get; set; }
        public string location { get; set; }
        public string executionFrequency { get; set; }
        public string executionFrequencyUnit { get; set; }

        public List<Item> items { get; set; } = new List<Item>();
        public List<PersonResponsible> personsResponsible { get; set; } = new List<PersonResponsible>();
        public List<string> personResponsibleIds { get; set; } = new List<string>();

        public string roundStartDate { get; set; }
        public string roundDueDate { get; set; }

        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }
        public string unitId { get; set; }
        public string createdBy { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        public List<string> completedRounds { get; set; } = new List<string>();

        /// <summary>
        /// A plain bool here, so it defaults to false and cannot be null, unlike the nullable
        /// isDeleted on the other models.
        /// </summary>
        public bool isDeleted { get; set; }
        public string deletedBy { get; set; }
        public string dateDeleted { get; set; }

        public string noticeToDashboard { get; set; }
        public string noticeToDashboardUnit { get; set; }
        public string numberOfShifts { get; set; }

        public bool isExecuted { get; set; } = false;
        public List<string> previousRoundExecuted { get; set; } = new List<string>();
        /// <summary>
        /// Initialized to 5, so every new instance starts at 5 until another value is assigned.
        /// </summary>
        public int previousRoundsCount { get; set; } = 5;
        public string roundId { get; set; }
        public List<operatorRoundStatus> executed { get; set; } = new List<operatorRoundStatus>();
        public List<operatorRoundStatus> notExecuted { get; set; } = new List<operatorRoundStatus>();
    }
}
