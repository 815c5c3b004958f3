/*
 * Saves a contractor evaluation held in AppData.SaveSubmitcontractorEvaluationsList into the local
 * Couchbase Lite database, either as a draft or as a scored submission. Both button handlers find
 * the evaluation by EvaluationId, set its status, audit and routing fields from the logged-in user
 * and the contractor, map it to a document and save it. When the save succeeds, they remove the
 * entry, reset the shared questionnaire lists in AppData and pop the page. validation decides
 * whether the submit button is enabled.
 */
using Couchbase.Lite;
using Couchbase.Lite.Mapping;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZalmeDex.Views
{
	public partial class Employees : ContentPage
	{
		/// <summary>
		/// Stores the evaluation as saved but not submitted. In edit mode an existing dateCreated
		/// is kept; a new evaluation always gets a fresh one. If no entry matches EvaluationId,
		/// FirstOrDefault returns null and the first assignment throws, so the error alert is shown
		/// instead.
		/// </summary>
		private async void btnSave_Clicked(object sender, EventArgs e)
		{
			isBusy = true;
			LoginInfoDataAccess loginInfo = new LoginInfoDataAccess();
			var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...",
			 configuration: AppData.loadingDialogConfiguration);
			try
			{
				if (isEditMode == true)
				{
					var update = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
					update.isSaved = true;
					update.isSubmitted = false;
					// The timestamp format uses DateTime.Now.Date, so the time part is always
					// 00:00:00.000. The trailing Z is written as literal text and the value is not
					// converted to UTC.
					update.dateCreated = string.IsNullOrEmpty(update.dateCreated) ? DateTime.Now.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture) : update.dateCreated;
					update.dateUpdated = DateTime.Now.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
					var userinfo = loginInfo.GetLoginInfo();
					// updatedBy changes only when a non-empty user id is known; otherwise the
					// previous value is kept.
					if (userinfo != null && !string.IsNullOrEmpty(userinfo.userid))
					{
						update.updatedBy = userinfo.userid;
					}
					update.IsArchived = false;
					update.dateDeleted = null;
					update.deletedBy = "";
					update.isDeleted = false;
					update.isEmailSent = "0";
					update.companyId = update.contractor.PSIcompanyid;
					update.facilityId = update.contractor.PSIfacilityid;
					// The document's channels list holds only the contractor's facility id.
					update.channels = new List<string> { update.contractor.PSIfacilityid };
					// Maps the model to a MutableDocument whose id is the evaluation id. The null
					// converter leaves property names as declared.
					var document = update.ToMutableDocument<ContractorEvaluationsModel>(update.id.ToString(), (IPropertyNameConverter)null);
					CouchbaseReplicator.database.Save(document);
					// Reads the document back and saves an unchanged mutable copy of it. The using
					// blocks dispose both objects.
					using (var document1 = CouchbaseReplicator.database.GetDocument(update.id))
					using (var mutableDoc = document1.ToMutable())
					{
						CouchbaseReplicator.database.Save(mutableDoc);
					}
					// Clears the handed-over evaluation and the shared questionnaire state, so the
					// next evaluation page does not start with these answers.
					AppData.SaveSubmitcontractorEvaluationsList.Remove(update);
					AppData.listMultipleChoiseQues = new List<ListMultipleChoiseQues>();
					AppData.QuestionnaireList = new List<ContractorQueeModel>();
					AppData.NotOnApprovedLists = new List<NotOnApprovedList>();
					AppData.isNotOnApprovedListChecked = false;

				}
				else
				{
					var save = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
					save.isSaved = true;
					save.isSubmitted = false;
					save.dateCreated = DateTime.Now.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
					save.dateUpdated = DateTime.Now.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
					var userinfo = loginInfo.GetLoginInfo();
					if (userinfo != null && !string.IsNullOrEmpty(userinfo.userid))
					{
						save.updatedBy = userinfo.userid;
					}
					save.IsArchived = false;
					save.dateDeleted = null;
					save.deletedBy = "";
					save.isDeleted = false;
					save.isEmailSent = "0";
					save.companyId = save.contractor.PSIcompanyid;
					save.facilityId = save.contractor.PSIfacilityid;
					save.channels = new List<string> { save.contractor.PSIfacilityid };
					var document = save.ToMutableDocument<ContractorEvaluationsModel>(save.id.ToString(), (IPropertyNameConverter)null);
					CouchbaseReplicator.database.Save(document);
					AppData.SaveSubmitcontractorEvaluationsList.Remove(save);
					AppData.listMultipleChoiseQues = new List<ListMultipleChoiseQues>();
					AppData.QuestionnaireList = new List<ContractorQueeModel>();
					AppData.NotOnApprovedLists = new List<NotOnApprovedList>();
					AppData.isNotOnApprovedListChecked = false;
				}
				// The page is popped only when every step above succeeded. After an error the user
				// stays on the page.
				await Navigation.PopAsync();
			}
			catch (Exception ex)
			{
				await DisplayAlert("Error", "The evaluation could not be saved. " + ex.Message, "OK");
			}
			finally
			{
				// Runs after success and after failure, so the busy flag and the loading dialog
				// are always cleared.
				isBusy = false;
				await loading.DismissAsync();
			}
		}

		/// <summary>
		/// Marks the evaluation submitted and scores each of its questionnaires before saving.
		/// Attempts is recorded as "2" in edit mode and "1" for a new evaluation.
		/// </summary>
		private async void btnSubmit_Clicked(object sender, EventArgs e)
		{
			isBusy = true;
			LoginInfoDataAccess loginInfo = new LoginInfoDataAccess();
			var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...",
			 configuration: AppData.loadingDialogConfiguration);
			// The unsuffixed variables serve the edit branch and the "1" variables serve the new
			// branch. Both branches use the same scoring steps.
			double totalPoints = 0;
			double FinalPassingPercentage = 0;
			double correctPoints = 0;
			bool isPassed = false;
			string Attempts = "0";
			double totalPoints1 = 0;
			double FinalPassingPercentage1 = 0;
			double correctPoints1 = 0;
			bool isPassed1 = false;
			string Attempts1 = "0";
			try
			{
				if (isEditMode == true)
				{
					var update = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
					Attempts = "2";
					// Uses the same predicate on the same list as the line above, so both lookups
					// return the first entry that matches.
					var update1 = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
					update1.isSaved = false;
					update1.isSubmitted = true;
					update1.dateUpdated = DateTime.Now.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
					var userinfo = loginInfo.GetLoginInfo();
					if (userinfo != null && !string.IsNullOrEmpty(userinfo.userid))
					{
						update1.updatedBy = userinfo.userid;
					}
					update1.IsArchived = false;
					update1.dateDeleted = null;
					update1.deletedBy = "";
					update1.isDeleted = false;

					update1.isEmailSent = "0";
					update1.companyId = update1.contractor.PSIcompanyid;
					update1.facilityId = update1.contractor.PSIfacilityid;
					update1.channels = new List<string> { update1.contractor.PSIfacilityid };

					// For each questionnaire, totalPoints sums correctanspoints over all questions
					// and correctPoints sums it over the correct ones. For example, points 2, 3
					// and 5 with the first two correct give 5/10*100 = 50, which fails a
					// passingscore of 60. With no points at all the result is 0/0, which is NaN;
					// NaN compares false, so isPassed is false.
					foreach (var item in update.contractorQuestionnaire)
					{
						correctPoints = 0; totalPoints = 0;
						foreach (var itemName in item.listmultiplechoicequestions)
						{
							if (itemName.isCorrect == true)
								correctPoints = (Convert.ToDouble((correctPoints + Convert.ToInt32(itemName.correctanspoints))));

							totalPoints = (Convert.ToDouble((totalPoints + Convert.ToInt32(itemName.correctanspoints))));

						}
						FinalPassingPercentage = ((correctPoints / totalPoints) * 100);
						FinalPassingPercentage = FinalPassingPercentage;
						if (FinalPassingPercentage >= Convert.ToDouble(item.passingscore))
						{
							isPassed = true;
						}
						else
						{
							isPassed = false;
						}
						// Select runs only for its side effects, and ToList forces it to run.
						// Every questionnaire entry whose id, companyId, facilityId and category
						// all match gets the score, the pass flag and the attempt count. N2
						// formats the score with two decimals, such as "50.00", using the current
						// culture.
						update1.contractorQuestionnaire.Where(x => x.id == item.id && x.companyId == item.companyId && x.facilityId == item.facilityId && x.category == item.category).Select(S =>
						{
							S.scoreobtained = FinalPassingPercentage.ToString("N2");
							S.ispassed = isPassed;
							S.attempts = Attempts;
							return S;
						}).ToList();
					}

					var document = update1.ToMutableDocument<ContractorEvaluationsModel>(update1.id.ToString(), (IPropertyNameConverter)null);
					CouchbaseReplicator.database.Save(document);
					// As in the save handler, re-reads the saved document and saves a mutable copy
					// of it.
					using (var document1 = CouchbaseReplicator.database.GetDocument(update1.id))
					using (var mutableDoc = document1.ToMutable())
					{
						CouchbaseReplicator.database.Save(mutableDoc);
					}
					AppData.SaveSubmitcontractorEvaluationsList.Remove(update1);
					AppData.listMultipleChoiseQues = new List<ListMultipleChoiseQues>();
					AppData.QuestionnaireList = new List<ContractorQueeModel>();
					AppData.NotOnApprovedLists = new List<NotOnApprovedList>();
					AppData.isNotOnApprovedListChecked = false;
				}
				else
				{
					var save = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
					// A submission made outside edit mode is recorded as the first attempt.
					Attempts1 = "1";

					var save1 = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
					save1.isSaved = false;
					save1.isSubmitted = true;
					// A new submission always overwrites dateCreated with today's date.
					save1.dateCreated = DateTime.Now.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
					save1.dateUpdated = DateTime.Now.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
					var userinfo = loginInfo.GetLoginInfo();
					if (userinfo != null && !string.IsNullOrEmpty(userinfo.userid))
					{
						save1.updatedBy = userinfo.userid;
					}
					save1.IsArchived = false;
					save1.dateDeleted = null;
					save1.deletedBy = "";
					save1.isDeleted = false;

					save1.isEmailSent = "0";
					save1.companyId = save1.contractor.PSIcompanyid;
					save1.facilityId = save1.contractor.PSIfacilityid;
					save1.channels = new List<string> { save1.contractor.PSIfacilityid };

					// Same scoring as in the edit branch, with the results written to save1.
					foreach (var item in save.contractorQuestionnaire)
					{
						correctPoints1 = 0; totalPoints1 = 0;
						foreach (var itemName in item.listmultiplechoicequestions)
						{
							if (itemName.isCorrect == true)
								correctPoints1 = (Convert.ToDouble((correctPoints1 + Convert.ToInt32(itemName.correctanspoints))));
							totalPoints1 = (Convert.ToDouble((totalPoints1 + Convert.ToInt32(itemName.correctanspoints))));
						}
						FinalPassingPercentage1 = ((correctPoints1 / totalPoints1) * 100);
						FinalPassingPercentage1 = FinalPassingPercentage1;
						if (FinalPassingPercentage1 >= Convert.ToDouble(item.passingscore))
						{
							isPassed1 = true;
						}
						else
						{
							isPassed1 = false;
						}
						save1.contractorQuestionnaire.Where(x => x.id == item.id && x.companyId == item.companyId && x.facilityId == item.facilityId && x.category == item.category).Select(S =>
						{
							S.scoreobtained = FinalPassingPercentage1.ToString("N2"); 
							S.ispassed = isPassed1;
							S.attempts = Attempts1;
							return S;
						}).ToList();
					}

					var document = save1.ToMutableDocument<ContractorEvaluationsModel>(save1.id.ToString(), (IPropertyNameConverter)null);
					CouchbaseReplicator.database.Save(document);
					AppData.SaveSubmitcontractorEvaluationsList.Remove(save1);
					AppData.listMultipleChoiseQues = new List<ListMultipleChoiseQues>();
					AppData.QuestionnaireList = new List<ContractorQueeModel>();
					AppData.NotOnApprovedLists = new List<NotOnApprovedList>();
					AppData.isNotOnApprovedListChecked = false;
				}
				await Navigation.PopAsync();
			}
			catch (Exception ex)
			{
				await DisplayAlert("Error", "The evaluation could not be submitted. " + ex.Message, "OK");
			}
			finally
			{
				isBusy = false;
				await loading.DismissAsync();
			}
		}

		/// <summary>
		/// Enables submit only when a contractor is set, there is at least one employee and one
		/// questionnaire, the evaluation is not yet submitted, and every question is answered. If
		/// no evaluation matches, the button is disabled. Any exception is swallowed and leaves the
		/// button as it was.
		/// </summary>
		void validation()
		{
			bool isTrue = false;
			try
			{
				var add = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
				if (add != null)
				{
					if (add.contractor != null && add.employees.Count > 0 && add.isSubmitted == false && add.contractorQuestionnaire.Count > 0)
					{
						foreach (var item in add.contractorQuestionnaire)
						{
							foreach (var item1 in item.listmultiplechoicequestions)
							{

								// isTrue follows the last question checked. The first unanswered
								// question sets it to false and stops the inner loop.
								if (item1.isAnswered == true)
								{
									isTrue = true;
								}
								else
								{
									isTrue = false;
									break;
								}

							}
							// Leaves the outer loop as soon as one questionnaire has an unanswered
							// question. A questionnaire with no questions leaves isTrue unchanged.
							// It therefore disables the button only if it comes first.
							if (isTrue == false)
								break;
						}
					}
					else
					{
						isTrue = false;
					}
				}
				btnSubmit.IsEnabled = isTrue;
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Builds a document from data by reflection instead of the mapping library. Null input
		/// returns null. Otherwise the document id is data.id as text.
		/// </summary>
		public static MutableDocument CreateContractorEvaluationsDocument(ContractorEvaluationsModel data)
		{
			if (data == null)
			{
				return null;
			}

			// Create a dictionary to hold the properties
			var properties = new Dictionary<string, object>();

			// Use reflection to iterate through all properties of the object
			foreach (var prop in data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				// Each public instance property becomes a key with the property's exact name, and
				// its value is stored without conversion.
				properties[prop.Name] = prop.GetValue(data);
			}

			// Create the document with the properties
			var document = new MutableDocument(data.id.ToString(), properties);

			return document;
		}
	}

}
