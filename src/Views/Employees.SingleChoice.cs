/*
 * Records a single-choice answer picked from a Picker in two places: the question in
 * AppData.QuestionnaireList and the matching question inside the saved evaluation in
 * AppData.SaveSubmitcontractorEvaluationsList whose id equals the page's EvaluationId. The
 * picker's StyleId carries the question id and category. The selected text is mapped to one of
 * five answer slots by its position among the question's answer texts. For that slot the code sets
 * the selected and submitted flags, clears the other four slots, and sets isCorrect by comparing
 * the slot key with radans. It then derives isAnswered from the flags, and validation() runs last
 * on every path, including failed lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using XLabs.Ioc;
using DLToolkit.Forms.Controls;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Connectivity = Xamarin.Essentials.Connectivity;
using ZalmeDex.Models;
using ListMultipleChoiseQues = ZalmeDex.Models.ContractorsEvaluationdataModel.ListMultipleChoiseQues;
using ContractorQueeModel = ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorQueeModel;
using ContractorEvaluationsModel = ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorEvaluationsModel;
using System.Data;
using Couchbase.Lite;
using System.Net.Http;

namespace ZalmeDex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Employees : ContentPage
	{
		


		#region MCQ

		/// <summary>
		/// Selection-changed handler for a single-choice picker. Every lookup is repeated from the
		/// AppData roots instead of reusing LMCQ or submitdata. Each side-effecting Select is
		/// followed by ToList because LINQ is lazy: without ToList the lambdas, and so the flag
		/// changes, would never run. When a category, question or evaluation is missing,
		/// FirstOrDefault returns null and the next member access throws. The catch below swallows
		/// that, and any updates that already ran stay in place.
		/// </summary>
		private void pickersinglechoice_Changed(object sender, EventArgs e)
		{
			// A bad StyleId, a cleared picker or a failed lookup ends the body here without a
			// message, and finally still calls validation().
			try
			{

				// Holds the five answer texts in slot order, so a position in this list maps to
				// ans1 through ans5.
				List<string> list = new List<string>();

				// Cate and AnsText are filled from StyleId and the picker below; they keep their
				// empty values only when StyleId is null, and then nothing reads them.
				string Cate = "";

				string AnsText = "";



				// Question id parsed from the first StyleId segment; it stays 0 when StyleId is
				// null, and then it is never used.
				int id = 0;

				// The as cast gives null if the sender is not a Picker; reading StyleId then
				// throws and lands in the catch.
				Picker picker = sender as Picker;



				// StyleId is used here as a packed key, not as a style: segment 0 is the question
				// id and segment 2 is the category.
				string StyleId = picker.StyleId;



				// With no StyleId nothing is recorded, but the finally block still calls
				// validation().
				if (StyleId != null)
				{

					// Example: "12~MCQ~Safety" splits into three segments, giving id 12 and Cate
					// "Safety". Fewer than three segments throws IndexOutOfRangeException, and a
					// non-numeric first segment makes Convert.ToInt32 throw FormatException; both
					// end in the catch with no flags changed.
					string[] array = StyleId.Split('~');
					id = Convert.ToInt32(array[0]);
					string type = array[1];
					Cate = array[2];
					// ToString on a null SelectedItem throws, so a picker with no selection ends
					// in the catch before any flag is touched.
					AnsText = picker.SelectedItem.ToString();
					// Finds the question in the first category entry named Cate whose type is
					// "MCQ" and whose id matches. It is used only to read the five answer texts;
					// the updates below look the question up again.
					ListMultipleChoiseQues LMCQ = AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).FirstOrDefault();

					// The insertion order must stay ans1..ans5. The index found below chooses both
					// the branch and the fields it writes, so reordering these lines would flag
					// the wrong slot.
					list.Add(LMCQ.ans1);
					list.Add(LMCQ.ans2);
					list.Add(LMCQ.ans3);
					list.Add(LMCQ.ans4);
					list.Add(LMCQ.ans5);



					// IndexOf returns the first match, so if two slots hold the same text the
					// earlier slot wins. Example: ans1 "Yes", ans2 "No" and a selection of "No"
					// give 1, so the ans2 branch runs. A text that matches no slot gives -1: no
					// branch runs, and isAnswered is recomputed from the flags as they already
					// stood.
					int index = list.IndexOf(AnsText);



					// The saved evaluation for this page, matched on EvaluationId. If none
					// matches, submitdata is null and the next line throws into the catch before
					// any slot is marked.
					ContractorEvaluationsModel submitdata = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();



					// A separate list used only to walk the questionnaire entries. Each update
					// below finds its entry again in AppData by the entry's id and Cate, so
					// changes are made through those lookups and not through this list.
					List<ContractorQueeModel> cqsubmitm = submitdata.contractorQuestionnaire.ToList();



					// The five branches differ only in the slot number. Each marks the chosen slot
					// on the question list and sets isCorrect there, then clears the other four
					// slots. It then does the same on the saved evaluation.
					if (index == 0)
					{



						// The extra ans1 == AnsText filter limits the write to entries whose first
						// slot still holds the chosen text. The selected and submitted flags of
						// slot 1 are always set together.
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans1 == AnsText).Select(S => { S.ischkans1Selected = true; S.chkans1submitted = true; return S; }).ToList();



						// radans holds the key of the correct slot as text, so the choice counts
						// as right when it equals "ans1". FirstOrDefault relies on the entry
						// matched just above; with no match it returns null and this line throws.
						if (AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans1 == AnsText).FirstOrDefault().radans == "ans1")
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans1 == AnsText).Select(S => { S.isCorrect = true; return S; }).ToList();

						}

						else
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans1 == AnsText).Select(S => { S.isCorrect = false; return S; }).ToList();

						}



						// Clearing slots 2 to 5 leaves the chosen slot as the only one selected on
						// this question. The order of these clears does not matter because each
						// touches its own pair of fields.
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans3Selected = false; S.chkans3submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans4Selected = false; S.chkans4submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans5Selected = false; S.chkans5submitted = false; return S; }).ToList();





						// Only the first questionnaire entry with category Cate is updated,
						// because both outcomes of the correctness check below end in break.
						foreach (ContractorQueeModel item in cqsubmitm)
						{
							if (item.category == Cate)
							{
								// The same slot-1 marking on the saved copy, reached through the
								// evaluation, then the questionnaire entry with this item's id and
								// Cate, then the MCQ question with this id.
								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Where(x => x.ans1 == AnsText).Select(S => { S.ischkans1Selected = true; S.chkans1submitted = true; return S; }).ToList();

								// Clears slots 2 to 5 on the saved copy, mirroring the clears made
								// on the question list above.
								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans3Selected = false; S.chkans3submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans4Selected = false; S.chkans4submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans5Selected = false; S.chkans5submitted = false; return S; }).ToList();



								// Unlike the question-list check, this check and the isCorrect
								// writes below do not filter by ans1 == AnsText. isCorrect is
								// therefore written to every MCQ question with this id in that
								// saved entry.
								if (AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).FirstOrDefault().radans == "ans1")
								{



									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();

									// Stops the loop after the first entry of this category has
									// been handled.
									break;



								}

								else
								{

									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();

									break;

								}
							}
						}

					}

					else if (index == 1)
					{

						// Slot-2 branch: the same steps as slot 1, using the ans2 fields and
						// "ans2" as the correct key.
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans2 == AnsText).Select(S => { S.ischkans2Selected = true; S.chkans2submitted = true; return S; }).ToList();

						// A mismatch between radans and "ans2" records the choice as wrong;
						// isCorrect is not left at its earlier value.
						if (AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans2 == AnsText).FirstOrDefault().radans == "ans2")
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans2 == AnsText).Select(S => { S.isCorrect = true; return S; }).ToList();

						}

						else
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans2 == AnsText).Select(S => { S.isCorrect = false; return S; }).ToList();

						}



						// Clears slots 1, 3, 4 and 5 so that only slot 2 stays selected on this
						// question.
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans1Selected = false; S.chkans1submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans3Selected = false; S.chkans3submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans4Selected = false; S.chkans4submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans5Selected = false; S.chkans5submitted = false; return S; }).ToList();





						// Mirrors the slot-2 update on the first saved entry of category Cate,
						// then breaks.
						foreach (ContractorQueeModel item in cqsubmitm)
						{
							if (item.category == Cate)
							{
								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Where(x => x.ans2 == AnsText).Select(S => { S.ischkans2Selected = true; S.chkans2submitted = true; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans1Selected = false; S.chkans1submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans3Selected = false; S.chkans3submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans4Selected = false; S.chkans4submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans5Selected = false; S.chkans5submitted = false; return S; }).ToList();



								// As in the other branches, this check reads the first matching
								// MCQ question in the saved entry without comparing answer text.
								if (AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).FirstOrDefault().radans == "ans2")
								{



									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();

									break;



								}

								else
								{

									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();

									break;

								}
							}
						}

					}

					else if (index == 2)
					{





						// Slot-3 branch: marks ans3 as selected and submitted on entries whose
						// third slot holds the chosen text.
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans3 == AnsText).Select(S => { S.ischkans3Selected = true; S.chkans3submitted = true; return S; }).ToList();

						// Right only when radans equals "ans3"; otherwise isCorrect is set to
						// false below.
						if (AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans3 == AnsText).FirstOrDefault().radans == "ans3")
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans3 == AnsText).Select(S => { S.isCorrect = true; return S; }).ToList();

						}

						else
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans3 == AnsText).Select(S => { S.isCorrect = false; return S; }).ToList();

						}



						// Clears slots 1, 2, 4 and 5. The clears are written in a different order
						// here, which has no effect because the fields are independent.
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans1Selected = false; S.chkans1submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans4Selected = false; S.chkans4submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans5Selected = false; S.chkans5submitted = false; return S; }).ToList();





						// Saved-copy update for slot 3, limited to the first entry of category
						// Cate.
						foreach (ContractorQueeModel item in cqsubmitm)
						{
							if (item.category == Cate)
							{
								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Where(x => x.ans3 == AnsText).Select(S => { S.ischkans3Selected = true; S.chkans3submitted = true; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans1Selected = false; S.chkans1submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans4Selected = false; S.chkans4submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans5Selected = false; S.chkans5submitted = false; return S; }).ToList();



								// Correctness on the saved copy is decided from the stored radans
								// alone.
								if (AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).FirstOrDefault().radans == "ans3")
								{



									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();

									break;



								}

								else
								{

									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();

									break;

								}
							}
						}

					}

					else if (index == 3)
					{





						// Slot-4 branch: same pattern with the ans4 fields and the correct key
						// "ans4".
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans4 == AnsText).Select(S => { S.ischkans4Selected = true; S.chkans4submitted = true; return S; }).ToList();

						if (AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans4 == AnsText).FirstOrDefault().radans == "ans4")
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans4 == AnsText).Select(S => { S.isCorrect = true; return S; }).ToList();

						}

						else
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans4 == AnsText).Select(S => { S.isCorrect = false; return S; }).ToList();

						}



						// Leaves slot 4 as the only selected slot on this question.
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans3Selected = false; S.chkans3submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans1Selected = false; S.chkans1submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans5Selected = false; S.chkans5submitted = false; return S; }).ToList();





						// Saved-copy update for slot 4, again stopping after the first matching
						// category entry.
						foreach (ContractorQueeModel item in cqsubmitm)
						{
							if (item.category == Cate)
							{
								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Where(x => x.ans4 == AnsText).Select(S => { S.ischkans4Selected = true; S.chkans4submitted = true; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans3Selected = false; S.chkans3submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans1Selected = false; S.chkans1submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans5Selected = false; S.chkans5submitted = false; return S; }).ToList();



								// Compares radans with "ans4" to set isCorrect on the saved
								// question.
								if (AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).FirstOrDefault().radans == "ans4")
								{



									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();

									break;



								}

								else
								{

									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();

									break;

								}
							}
						}

					}

					else if (index == 4)
					{





						// Slot-5 branch: the last slot reachable, since the index can only be 0 to
						// 4 or -1.
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans5 == AnsText).Select(S => { S.ischkans5Selected = true; S.chkans5submitted = true; return S; }).ToList();

						// Right only when radans equals "ans5".
						if (AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans5 == AnsText).FirstOrDefault().radans == "ans5")
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans5 == AnsText).Select(S => { S.isCorrect = true; return S; }).ToList();

						}

						else
						{

							AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Where(x => x.ans5 == AnsText).Select(S => { S.isCorrect = false; return S; }).ToList();

						}



						// Clears slots 1 to 4 so that slot 5 is the only selection left.
						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans3Selected = false; S.chkans3submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans4Selected = false; S.chkans4submitted = false; return S; }).ToList();

						AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.ischkans1Selected = false; S.chkans1submitted = false; return S; }).ToList();





						// Saved-copy update for slot 5, limited to the first entry of category
						// Cate.
						foreach (ContractorQueeModel item in cqsubmitm)
						{
							if (item.category == Cate)
							{
								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Where(x => x.ans5 == AnsText).Select(S => { S.ischkans5Selected = true; S.chkans5submitted = true; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans3Selected = false; S.chkans3submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans4Selected = false; S.chkans4submitted = false; return S; }).ToList();

								AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.ischkans1Selected = false; S.chkans1submitted = false; return S; }).ToList();



								// Decides isCorrect for slot 5 on the saved question from radans.
								if (AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).FirstOrDefault().radans == "ans5")
								{



									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();

									break;



								}

								else
								{

									AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();

									break;

								}
							}
						}

					}

					// Answered is rebuilt from the stored flags instead of from index. A -1 index
					// therefore keeps whatever answered state the flags already showed.
					bool Answered = false;

					// Read again after the branch so the check sees the flags written just above.
					// A missing question here throws into the catch, and isAnswered is not
					// updated.
					ListMultipleChoiseQues mcqques = AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).FirstOrDefault();

					// Any selected slot marks the question as answered; it stays false only when
					// all five selected flags are clear.
					if (mcqques.ischkans1Selected == true)
					{
						Answered = true;
					}

					else if (mcqques.ischkans2Selected == true)
					{

						Answered = true;
					}

					else if (mcqques.ischkans3Selected == true)
					{

						Answered = true;
					}

					else if (mcqques.ischkans4Selected == true)
					{

						Answered = true;
					}

					else if (mcqques.ischkans5Selected == true)
					{

						Answered = true;
					}

					else
					{

						Answered = false;
					}



					// Writes isAnswered to every MCQ question with this id in the first category
					// entry named Cate.
					AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "MCQ" && S.id == id).Select(S => { S.isAnswered = Answered; return S; }).ToList();





					// Copies the same isAnswered onto the saved evaluation, again only for the
					// first questionnaire entry of category Cate.
					foreach (ContractorQueeModel item in cqsubmitm)
					{
						if (item.category == Cate)
						{
							AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault().contractorQuestionnaire.Where(o => o.id == item.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "MCQ" && m.id == id).Select(S => { S.isAnswered = Answered; return S; }).ToList();

							break;
						}
					}





				}

			}

			catch (Exception)
			{



			}

			finally
			{

				// Runs after success, after a swallowed exception and when StyleId is null.
				// validation() therefore runs after every selection change and sees whatever flags
				// were written, including partial updates made before a failure.
				validation();

			}

		}

		#endregion

	}
}
