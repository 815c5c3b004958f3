/*
 * Saves a name typed for an employee who is not on an approved list into shared AppData state. The
 * entry's StyleId carries the employee id and a unique key, which select the record to rename in
 * AppData.NotOnApprovedLists. The evaluation whose id equals EvaluationId then gets the name
 * written into its employees list and its NotOnApprovedEmployeesList, either updating an existing
 * entry or adding a new one. Any exception is swallowed, and validation() runs afterwards in every
 * case.
 */
using ZalmeDex.Models;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex.Views
{
	public partial class Employees : ContentPage
	{
		private void entry_text_Completed(object sender, EventArgs e)
		{
			try
			{
				var c = new List<Models.ContractorsEvaluationdataModel.Employees>();
				var entry = (Entry)sender;
				var styleId = entry.StyleId;
				if (styleId != null)
				{
					// StyleId is expected in the form "id_uniqueid", so "12_abc" gives id "12" and
					// uniqueid "abc". A StyleId with no underscore makes split[1] throw; the catch
					// absorbs that and validation() still runs.
					var split = styleId.Split('_');
					var uniqueid = split[1];
					var id = split[0];

                    // The final ToList forces the lazy Select to run, so the assignment to Name
                    // happens on each matching item. Without it, nothing would change.
                    AppData.NotOnApprovedLists.Where(S => S.key == uniqueid && S.id == id).ToList().Select(S => { S.Name = entry.Text; return S; }).ToList();
                    // When no evaluation has the current EvaluationId, only the update to
                    // NotOnApprovedLists above takes effect.
                    var contractorEvaluations = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                    if (contractorEvaluations != null)
                    {
                        // This record is stored only if the evaluation has no employee with this
                        // id yet. It is marked not approved and takes the facility and company ids
                        // from the evaluation's contractor.
                        var employeemodel = new Models.ContractorsEvaluationdataModel.Employees()
                        {
                            fullname = entry.Text,
                            id = Convert.ToString(id),
                            FirstName = null,
                            LastName = null,
                            categories = null,
                            isNotApproved = true,
                            facilityid = contractorEvaluations.contractor.PSIfacilityid,
                            companyid = contractorEvaluations.contractor.PSIcompanyid
                        };
                        c.Add(employeemodel);
                        if (contractorEvaluations.employees.Count > 0)
                        {
                            var employees = new List<Models.ContractorsEvaluationdataModel.Employees>();
                            employees = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == contractorEvaluations.id).FirstOrDefault().employees.ToList();
                            // The id is compared as a string, because the record stores it that
                            // way.
                            var empmodel = employees.Where(x => x.id == Convert.ToString(id)).FirstOrDefault();
                            if (empmodel != null)
                            {
                                // Only entries that share both the id and the current full name of
                                // the first match, and are flagged not approved, are renamed. An
                                // approved employee with the same id keeps its name.
                                AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == contractorEvaluations.id).FirstOrDefault().employees.Where(x => x.id == empmodel.id && x.fullname == empmodel.fullname && x.isNotApproved).Select(S => { S.fullname = entry.Text; return S; }).ToList();
                            }
                            else
                            {
                                AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == contractorEvaluations.id).Select(S => { S.employees.Add(employeemodel); return S; }).ToList();
                            }
                        }
                        else
                        {
                            var empmodel = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == contractorEvaluations.id).FirstOrDefault().employees.Where(x => x.id == Convert.ToString(id)).FirstOrDefault();
                            if (empmodel != null)
                            {
                                AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == contractorEvaluations.id).FirstOrDefault().employees.Where(x => x.id == empmodel.id && x.fullname == empmodel.fullname && x.isNotApproved).Select(S => { S.fullname = entry.Text; return S; }).ToList();
                            }
                            else
                            {
                                AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == contractorEvaluations.id).Select(S => { S.employees.Add(employeemodel); return S; }).ToList();
                            }
                        }
                            // The same update-or-add step is applied to
                            // NotOnApprovedEmployeesList. Here the rename matches the id and the
                            // current full name but does not check an approval flag.
                            var notonapprovemployee = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == contractorEvaluations.id).FirstOrDefault().NotOnApprovedEmployeesList.Where(x => x.id == Convert.ToString(id)).FirstOrDefault();
                            if (notonapprovemployee != null)
                            {
                                AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == EvaluationId).FirstOrDefault().NotOnApprovedEmployeesList.Where(x => x.id == notonapprovemployee.id && x.fullname == notonapprovemployee.fullname).Select(S => { S.fullname = entry.Text; return S; }).ToList(); // for submit
                            }
                            else
                            {
                                AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == EvaluationId).Select(S => { S.NotOnApprovedEmployeesList.Add(new NotOnApprovedEmp() { id = Convert.ToString(id), fullname = entry.Text }); return S; }).ToList(); // for submit
                            }
                    }
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				// Because it runs in finally, validation() sees the state after every attempt,
				// including one that threw part way through the updates.
				validation();
			}
		}
	}
}
