/*
 * Exercises the authenticated services against a local test backend. Each test registers a reply
 * body for a path, calls a service method, and then checks the last request the backend saw: its
 * method, its path with the escaped query, the Basic credentials and the JSON body. It also checks
 * how the reply was turned into a response object. The [Collection] attribute keeps these tests
 * from running in parallel with others in that collection, which matters because
 * ServiceConfiguration.BaseAddress is process-wide. Cases covered include escaping, flags that
 * empty lists, unknown social-history ids, blank replies and replies of the wrong JSON shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.ServiceAccess;
using Mobile.VELTALOR.Common;
using Newtonsoft.Json.Linq;
using Xunit;
using static Mobile.SAL.Common.ServiceAccess.PharmacyService;

namespace Mobile.Tests
{
    /// <summary>
    /// Lookups, providers, account admin, pharmacies and patient details, each through its service
    /// against the backend stand-in.
    /// </summary>
    [Collection("backend")]
    public class AuthenticatedServiceTests
    {
        /// <summary>
        /// Every service here is built with these credentials. Basic is the Authorization value
        /// that Sent expects on every request: "Basic " followed by the Base64 of User, a colon and
        /// Password, encoded as UTF-8.
        /// </summary>
        const string User = "pat", Password = "pw";
        static readonly string Basic = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password));

        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own
        /// PatientDetailService.
        /// </summary>
        readonly PatientDetailService patients = new PatientDetailService(User, Password);

        // Checks the last request's method, path and query and basic auth; returns its JSON body.
        static JToken Sent(BackendRun backend, string method, string pathAndQuery)
        {
            var r = backend.Last;
            // Method and path are compared as one string, so a mismatch in either shows both in
            // the failure message. The path includes the query, so escaping is checked character
            // for character.
            Assert.Equal(method + " " + pathAndQuery, r.Method + " " + r.PathAndQuery);
            Assert.Equal(Basic, r.Authorization);
            // An empty body returns null, which lets a caller prove with Assert.Null that nothing
            // was sent. Otherwise the result may be a JSON object or a JSON array.
            return r.Body.Length == 0 ? null : JToken.Parse(r.Body);
        }

        static void Ok(ServiceResponse response)
        {
            // The failure message joins the response's message codes, so a failing call shows why
            // it failed.
            Assert.True(response.Successful, string.Join(",", response.Messages.Select(m => m.Code)));
        }

        [Fact]
        public async Task LookupsSearchAndAddPatient()
        {
            using var backend = new BackendRun();
            var lookup = new LookupService(User, Password);
            backend.Reply("lookup/medications", "[{\"MedicationId\":1,\"Name\":\"Aspirin\"},{\"MedicationId\":2,\"Name\":\"Ibuprofen\"}]");
            // The space must arrive as %20, because EscapeDataString never writes '+'.
            var meds = await lookup.MedicationSearch("asp rin");
            Sent(backend, "GET", "/lookup/medications?search=asp%20rin");
            Ok(meds);
            // The names come back in the order of the reply array.
            Assert.Equal(new[] { "Aspirin", "Ibuprofen" }, meds.Medications.Select(m => m.Name));
            Assert.Equal(2, meds.Medications[1].MedicationId);

            backend.Reply("registration/options", "{\"RelationshipTypes\":[{\"RelationshipTypeId\":1,\"Name\":\"Self\"},{\"RelationshipTypeId\":2,\"Name\":\"Child\"}]}");
            var options = await lookup.GetRegistrationOptions();
            Sent(backend, "GET", "/registration/options");
            Ok(options);
            Assert.Equal("Child", options.RelationshipTypes[1].Name);

            backend.Reply("registration/create", "{\"Patient\":{\"PatientIdEncrypted\":\"P9\",\"FirstName\":\"Ann\"}}");
            // The registration is posted as JSON with its number fields kept numeric, which is why
            // RelationshipTypeId is read back with a long cast.
            var added = await lookup.AddPatient(new CreateRegistration { FirstName = "Ann", LastName = "Lee", RelationshipTypeId = 2 });
            var body = Sent(backend, "POST", "/registration/create");
            Assert.Equal("Lee", (string)body["LastName"]);
            Assert.Equal(2, (long)body["RelationshipTypeId"]);
            Ok(added);
            Assert.Equal("P9", added.Patient.PatientIdEncrypted);

            backend.Reply("lookup/primarycarephysicians", "{\"PrimaryCarePhysicians\":[{\"PrimaryPhysicianId\":4,\"LastName\":\"Ng\"},{\"PrimaryPhysicianId\":5,\"LastName\":\"Ho\"}]}");
            // The '&' in the search text is escaped to %26, so it cannot start a second query
            // parameter.
            var pcps = await lookup.PcpSearch("n&g");
            Sent(backend, "GET", "/lookup/primarycarephysicians?search=n%26g");
            Ok(pcps);
            Assert.Equal(new long[] { 4, 5 }, pcps.PrimaryCarePhysicians.Select(p => p.PrimaryPhysicianId));
        }

        [Fact]
        public async Task ProvidersListSpecialtiesAndOnDemandProviders()
        {
            using var backend = new BackendRun();
            var providers = new ProviderService(User, Password);
            backend.Reply("providers/medicalspecialties", "[{\"MedicalSpecialtyId\":3,\"Name\":\"Derm\"},{\"MedicalSpecialtyId\":4,\"Name\":\"Peds\"}]");
            var specialties = await providers.GetMedicalSpecialties();
            Sent(backend, "GET", "/providers/medicalspecialties");
            Ok(specialties);
            Assert.Equal("Peds", specialties.MedicalSpecialties[1].Name);

            backend.Reply("providers/ondemand", "[{\"ProviderId\":7,\"Name\":\"Dr A\"},{\"ProviderId\":8,\"Name\":\"Dr B\"}]");
            // The state is written first, then serviceLineId. Neither value here changes when
            // escaped.
            var onDemand = await providers.GetOnDemandProviders("TX", "12");
            Sent(backend, "GET", "/providers/ondemand?state=TX&serviceLineId=12");
            Ok(onDemand);
            Assert.Equal(new long[] { 7, 8 }, onDemand.Providers.Select(p => p.ProviderId));
        }

        [Fact]
        public async Task AccountAdminUpdatesPasswordAndEmailAndListsQuestions()
        {
            using var backend = new BackendRun();
            var admin = new UserAdminService(User, Password);
            backend.Reply("account/password/update", "{\"PasswordWasUpdate\":true}");
            // The three passwords are sent inside a "PasswordUpdate" object, in argument order:
            // old, new, confirm.
            var password = await admin.UpdatePassword("old", "new", "new2");
            var sent = Sent(backend, "POST", "/account/password/update")["PasswordUpdate"];
            Assert.Equal(new[] { "old", "new", "new2" }, new[] { "OldPassword", "NewPassword", "ConfirmPassword" }.Select(k => (string)sent[k]));
            Ok(password);
            Assert.True(password.PasswordWasUpdate);

            backend.Reply("lookup/securityquestions", "[{\"SecurityQuestionId\":1,\"Question\":\"Pet?\"},{\"SecurityQuestionId\":2,\"Question\":\"City?\"}]");
            var questions = await admin.GetSecurityQuestions();
            // This lookup is sent as a POST with no body, which Sent reports as null.
            Assert.Null(Sent(backend, "POST", "/lookup/securityquestions"));
            Ok(questions);
            Assert.Equal("City?", questions.SecurityQuestions[1].Question);

            backend.Reply("account/securityquestions", "[{\"SecurityQuestionId\":2,\"Question\":\"City?\",\"Answer\":\"Rome\"},{\"SecurityQuestionId\":1,\"Question\":\"Pet?\",\"Answer\":\"Rex\"}]");
            var mine = await admin.GetUserSecurityQuestions();
            Sent(backend, "GET", "/account/securityquestions");
            Ok(mine);
            // The answers come back in reply order, which here is not the order of the question
            // ids.
            Assert.Equal(new[] { "Rome", "Rex" }, mine.UserSecurityQuestions.Select(q => q.Answer));

            backend.Reply("account/email/update", "{}");
            // An empty reply object still counts as success. The address goes out wrapped in an
            // "UpdateEmail" object.
            Ok(await admin.UpdateEmail("a@b.c"));
            Assert.Equal("a@b.c", (string)Sent(backend, "POST", "/account/email/update")["UpdateEmail"]["EmailAddress"]);
        }

        [Fact]
        public async Task PharmaciesSearchListAssociateDeleteAndStateInfo()
        {
            using var backend = new BackendRun();
            var pharmacies = new PharmacyService(User, Password);
            const string list = "{\"Pharmacies\":[{\"PharmacyId\":1,\"Name\":\"One\",\"ZipCode\":\"75001\"},{\"PharmacyId\":2,\"Name\":\"Two\",\"City\":\"Dallas\"}]}";
            backend.Reply("pharmacies/search", list);
            // Traced: ZIP reads only "75001" from the list, the filter enum gives "RETAIL", the
            // radius gives "5", and the visit state, which is not empty, adds the last parameter.
            var found = await pharmacies.Search(new PharmacySearchSelection(PHARMACY_SEARCH_SELECTION.ZIP, "zip"), PHARMACY_FILTER_BY_TYPE.RETAIL, "5", new List<string> { "75001" }, "TX");
            Sent(backend, "GET", "/pharmacies/search?zip=75001&filter=RETAIL&radius=5&visitState=TX");
            Ok(found);
            Assert.Equal("75001", found.Pharmacies[0].ZipCode);
            Assert.Equal("Dallas", found.Pharmacies[1].City);

            backend.Reply("patient/pharmacies", list);
            var mine = await pharmacies.GetPatientPharmacies("P1");
            // The patient id travels in the POST body, not in the URL.
            Assert.Equal("P1", (string)Sent(backend, "POST", "/patient/pharmacies")["PatientIdEncrypted"]);
            Ok(mine);
            Assert.Equal(new long[] { 1, 2 }, mine.Pharmacies.Select(p => p.PharmacyId));

            backend.Reply("patient/pharmacies/add", list);
            // The whole Pharmacy object is nested under "Pharmacy", beside the patient id.
            var associated = await pharmacies.AssociatePatientToPharmacy("P1", new Pharmacy { PharmacyId = 2, NcpdpId = "N2", Name = "Two" });
            var body = Sent(backend, "POST", "/patient/pharmacies/add");
            Assert.Equal("P1", (string)body["PatientIdEncrypted"]);
            Assert.Equal("N2", (string)body["Pharmacy"]["NcpdpId"]);
            Ok(associated);
            Assert.Equal("Two", associated.Pharmacies[1].Name);

            backend.Reply("patient/pharmacies/delete", "{\"Pharmacies\":[{\"PharmacyId\":1,\"Name\":\"One\"}]}");
            // The pharmacy id is sent as a JSON number. The reply lists the pharmacies that
            // remain, which Single confirms is one.
            var deleted = await pharmacies.DeletePatientPharmacy("P1", 2);
            Assert.Equal(2, (long)Sent(backend, "POST", "/patient/pharmacies/delete")["PharmacyId"]);
            Ok(deleted);
            Assert.Equal("One", deleted.Pharmacies.Single().Name);

            // The state is part of the path, so the reply is registered under pharmacies/state/TX.
            backend.Reply("pharmacies/state/TX", "{\"Pharmacies\":[{\"PharmacyId\":5,\"Name\":\"Five\"},{\"PharmacyId\":6,\"Name\":\"Six\"}]}");
            var state = await pharmacies.PharmacyStateInfo("TX");
            Sent(backend, "GET", "/pharmacies/state/TX");
            Ok(state);
            Assert.Equal("Six", state.Pharmacies[1].Name);
        }

        /// <summary>
        /// Each row gives the selection, the first and second list entries, the visit state and the
        /// expected query. The ZIP row passes null as the unused second entry; that entry is never
        /// escaped, so nothing throws. A null visit state leaves the parameter out.
        /// </summary>
        [Theory]
        [InlineData(PHARMACY_SEARCH_SELECTION.LOCATION, "32.7", "-96.8", null, "latitude=32.7&longitude=-96.8&filter=ALL&radius=10")]
        [InlineData(PHARMACY_SEARCH_SELECTION.ZIP, "75001", null, "TX", "zip=75001&filter=ALL&radius=10&visitState=TX")]
        [InlineData(PHARMACY_SEARCH_SELECTION.CITY_STATE, "San Antonio", "TX", null, "city=San%20Antonio&state=TX&filter=ALL&radius=10")]
        public void PharmacySearchUrlTakesTheSelectionsParameters(PHARMACY_SEARCH_SELECTION type, string first, string second, string visitState, string query)
        {
            // Only the URL is built and nothing is sent, so the address need not be reachable. Its
            // trailing slash shows Url trimming the join down to a single '/'.
            ServiceConfiguration.BaseAddress = "http://127.0.0.1:1/";
            var searchParams = new List<string> { first, second };
            string url = ServiceConfiguration.PharmacySearchUrl(new PharmacySearchSelection(type, ""), PHARMACY_FILTER_BY_TYPE.ALL, "10", searchParams, visitState);
            Assert.Equal("http://127.0.0.1:1/pharmacies/search?" + query, url);
        }

        [Fact]
        public async Task PrescriptionsSubmitPassAndRemove()
        {
            using var backend = new BackendRun();
            var pharmacies = new PharmacyService(User, Password);
            backend.Reply("prescriptions/submit", "{}");
            // The two saved prescriptions go out as the PendingPrescriptions array, in list order.
            var pending = new List<PrescriptionPending> { new PrescriptionPending { SavedPrescriptionId = "S1" }, new PrescriptionPending { SavedPrescriptionId = "S2" } };
            Ok(await pharmacies.PrescriptionSubmit("NC1", "PE", "PR", "TOK", "V1", pending));
            var body = Sent(backend, "POST", "/prescriptions/submit");
            // Each of the five positional arguments lands in its own body field, checked here in
            // order.
            Assert.Equal(new[] { "NC1", "PE", "PR", "TOK", "V1" }, new[] { "PatientVisitPharmacyId", "PatientErxId", "ProviderErxId", "ProviderErxToken", "VisitId" }.Select(k => (string)body[k]));
            Assert.Equal("S2", (string)body["PendingPrescriptions"][1]["SavedPrescriptionId"]);

            backend.Reply("prescriptions/pendingforddi/V1", "{}");
            // The visit id goes in the path, and the list goes out under PendingPrescriptions.
            Ok(await pharmacies.PrescriptionPassUnsubmittedPrescriptions("V1", new List<PrescriptionPendingForDdi> { new PrescriptionPendingForDdi { MedicationId = 3, Name = "Aspirin" } }));
            Assert.Equal("Aspirin", (string)Sent(backend, "POST", "/prescriptions/pendingforddi/V1")["PendingPrescriptions"][0]["Name"]);

            // A reply whose ErrorMessages holds an entry with IsError true gives an unsuccessful
            // response carrying that entry's code.
            backend.Reply("prescriptions/saved/remove", "{\"ErrorMessages\":[{\"Code\":\"rx_locked\",\"AssociatedValueList\":[],\"IsError\":true}]}");
            var removed = await pharmacies.SavedPrescriptionRemove("PR", "S1");
            // Removal uses DELETE, with both ids in the query.
            Sent(backend, "DELETE", "/prescriptions/saved/remove?providerErxId=PR&savedPrescriptionId=S1");
            Assert.False(removed.Successful);
            Assert.Equal("rx_locked", removed.Messages.Single().Code);
        }

        [Fact]
        public async Task ContactDemographicsLanguagesAndSettings()
        {
            using var backend = new BackendRun();
            backend.Reply("patient/contactinfo", "{\"PatientContact\":{\"PatientIdEncrypted\":\"P1\",\"City\":\"Austin\",\"HomePhoneId\":3}}");
            // ContactInfo posts the patient id in the body, and HomePhoneId comes back as a
            // number.
            var contact = await patients.ContactInfo("P1");
            Assert.Equal("P1", (string)Sent(backend, "POST", "/patient/contactinfo")["PatientIdEncrypted"]);
            Ok(contact);
            Assert.Equal("Austin", contact.PatientContact.City);
            Assert.Equal(3, contact.PatientContact.HomePhoneId);

            backend.Reply("patient/contactinfo/update", "{\"PatientContact\":{\"City\":\"Waco\"}}");
            // With the flag set to true, the body's PatientSyncOrigin is "PatientProfileCreation".
            // The contact's City and ZipCode sit at the top level of the body, not nested.
            var updated = await patients.UpdateContactInfo(new PatientContact { PatientIdEncrypted = "P1", City = "Waco", ZipCode = "76701" }, true);
            var body = Sent(backend, "POST", "/patient/contactinfo/update");
            Assert.Equal(new[] { "Waco", "76701", "PatientProfileCreation" }, new[] { "City", "ZipCode", "PatientSyncOrigin" }.Select(k => (string)body[k]));
            Assert.Equal("Waco", updated.PatientContact.City);

            const string answers = "{\"Answers\":[{\"DemographicQuestionId\":1,\"AnswerValue\":\"a\"},{\"DemographicQuestionId\":2,\"AnswerValue\":\"b\"}]}";
            // Replies are registered by path, so this reply also serves the later POST to the same
            // path.
            backend.Reply("patient/P1/customdemographics", answers);
            var demographics = await patients.GetCustomDemographics("P1");
            Sent(backend, "GET", "/patient/P1/customdemographics");
            Ok(demographics);
            Assert.Equal(new[] { "a", "b" }, demographics.Answers.Select(a => a.AnswerValue));

            // Only one answer is sent, but the response holds both answers from the registered
            // reply, so Answers[1] has id 2.
            var sentAnswers = await patients.UpdateCustomDemographics("P1", new List<DemographicAnswer> { new DemographicAnswer { DemographicQuestionId = 2, AnswerValue = "b" } });
            Assert.Equal("b", (string)Sent(backend, "POST", "/patient/P1/customdemographics")["Answers"][0]["AnswerValue"]);
            Assert.Equal(2, sentAnswers.Answers[1].DemographicQuestionId);

            backend.Reply("patient/languages", "{\"PatientLanguages\":[{\"PatientLanguageId\":1,\"Name\":\"English\"},{\"PatientLanguageId\":2,\"Name\":\"Spanish\"}]}");
            var languages = await patients.GetLanguages();
            Sent(backend, "GET", "/patient/languages");
            Ok(languages);
            Assert.Equal("Spanish", languages.PatientLanguages[1].Name);

            backend.Reply("patient/settings", "{\"PatientIdEncrypted\":\"P1\",\"IsRTEInsuranceEnabled\":true}");
            // Settings are read without a patient id, and the id comes back in the reply.
            var settings = await patients.GetPatientSettings();
            Sent(backend, "GET", "/patient/settings");
            Ok(settings);
            Assert.True(settings.PatientSettings.IsRTEInsuranceEnabled);
            Assert.Equal("P1", settings.PatientSettings.PatientIdEncrypted);
        }

        [Fact]
        public async Task MedicalDetailsReadAndUpdate()
        {
            using var backend = new BackendRun();
            backend.Reply("patient/medicaldetails", "{\"PatientIdEncrypted\":\"P1\",\"PatientMedications\":[{\"MedicationId\":1,\"Name\":\"A\"},{\"MedicationId\":2,\"Name\":\"B\"}],"
                + "\"PatientAllergies\":[{\"AllergyId\":3,\"Name\":\"Nuts\"}],\"PatientMedicalConditions\":[{\"MedicalConditionId\":4,\"Name\":\"Asthma\"}],\"SocialHistory\":{\"DrugUse\":\"Negative\"}}");
            var details = await patients.Details("P1");
            Assert.Equal("P1", (string)Sent(backend, "POST", "/patient/medicaldetails")["PatientIdEncrypted"]);
            Ok(details);
            Assert.Equal("B", details.PatientMedications[1].Name);
            Assert.Equal("Nuts", details.PatientAllergies.Single().Name);
            Assert.Equal(4, details.PatientMedicalConditions.Single().MedicalConditionId);
            Assert.Equal("Negative", details.SocialHistory.DrugUse);

            backend.Reply("patient/medicaldetails/update", "{}");
            // With all three flags true, the lists read above are sent back unchanged. No
            // social-history list is passed, so SocialHistory goes out as JSON null.
            var update = await patients.Update("P1", true, true, true, details.PatientMedications, details.PatientAllergies, details.PatientMedicalConditions);
            var body = Sent(backend, "POST", "/patient/medicaldetails/update");
            Ok(update);
            Assert.Equal("A", (string)body["PatientMedications"][0]["Name"]);
            Assert.Equal(3, (long)body["PatientAllergies"][0]["AllergyId"]);
            Assert.Equal("Asthma", (string)body["PatientMedicalConditions"][0]["Name"]);
            Assert.Equal(JTokenType.Null, body["SocialHistory"].Type);
        }

        [Fact]
        public async Task UpdateWithFlagsOffSendsEmptyListsMapsSocialHistoryAndTakesABlankReply()
        {
            using var backend = new BackendRun();
            // A reply body made only of whitespace still yields a successful response.
            backend.Reply("patient/medicaldetails/update", " ");
            var meds = new List<Medication> { new Medication { Name = "A" } };
            var history = new List<SocialHistoryQuestion>
            {
                new SocialHistoryQuestion { SocialHistoryId = ExamValues.SocialHistoryIdTobaccoUse, AnswerValue = "Positive" },
                new SocialHistoryQuestion { SocialHistoryId = "NoSuchQuestion", AnswerValue = "x" },
                new SocialHistoryQuestion { SocialHistoryId = ExamValues.SocialHistoryIdRecentTravel, AnswerValue = "Negative" },
            };
            // All flags are false, so the medications given, the allergy given and the null
            // condition list all go out as empty arrays.
            var update = await patients.Update("P1", false, false, false, meds, new List<Allergy> { new Allergy() }, null, history);
            var body = Sent(backend, "POST", "/patient/medicaldetails/update");
            Ok(update);
            Assert.All(new[] { "PatientMedications", "PatientAllergies", "PatientMedicalConditions" }, k => Assert.Empty(body[k]));
            // Social-history answers are mapped by SocialHistoryId onto named fields. Known ids
            // fill TobaccoUse and RecentTravel, an unknown id is dropped without adding a field,
            // and a field with no answer, such as AlcoholUse, is sent as null.
            var social = (JObject)body["SocialHistory"];
            Assert.Equal("Positive", (string)social["TobaccoUse"]);
            Assert.Equal("Negative", (string)social["RecentTravel"]);
            Assert.Equal(JTokenType.Null, social["AlcoholUse"].Type);
            Assert.Null(social["NoSuchQuestion"]);
        }

        [Fact]
        public async Task PrimaryCarePhysicianReadAndSaved()
        {
            using var backend = new BackendRun();
            backend.Reply("patient/P1/pcp", "{\"HasPrimaryPhysician\":true,\"Physician\":{\"PrimaryPhysicianId\":4,\"FirstName\":\"Al\",\"LastName\":\"Ng\"}}");
            // The reply nests the physician under Physician, with HasPrimaryPhysician beside it.
            var pcp = await patients.GetPcp("P1");
            Sent(backend, "GET", "/patient/P1/pcp");
            Ok(pcp);
            Assert.True(pcp.HasPrimaryPhysician);
            Assert.Equal("Ng", pcp.Physician.LastName);

            backend.Reply("patient/P1/pcp/fromsearch", "{\"HasPrimaryPhysician\":true,\"Physician\":{\"PrimaryPhysicianId\":5}}");
            // The result needs a cast to reach Physician. The physician id is sent as a number at
            // the top level of the body, and the patient id goes in the path.
            var fromSearch = (PatientPcpResponse)await patients.SavePcpFromSearch(new PrimaryCarePhysician { PrimaryPhysicianId = 5 }, "P1");
            Assert.Equal(5, (long)Sent(backend, "POST", "/patient/P1/pcp/fromsearch")["PrimaryPhysicianId"]);
            Assert.Equal(5, fromSearch.Physician.PrimaryPhysicianId);

            backend.Reply("patient/pcp/frommanual", "{}");
            // The manual save nests the physician under Physician and sends the flag and the
            // patient id beside it.
            Ok(await patients.SavePcpFromManual(true, new PrimaryCarePhysician { FirstName = "Bo", LastName = "Li" }, "P1"));
            var body = Sent(backend, "POST", "/patient/pcp/frommanual");
            Assert.Equal("P1", (string)body["PatientIdEncrypted"]);
            Assert.True((bool)body["HasPrimaryPhysician"]);
            Assert.Equal("Li", (string)body["Physician"]["LastName"]);
        }

        [Fact]
        public async Task EligibilityCoreServicesAndSecurityQuestions()
        {
            using var backend = new BackendRun();
            // A fresh Guid checks that EmployerAccountId is parsed as a Guid and not left as text.
            // The second account has no id.
            var account = Guid.NewGuid();
            backend.Reply("patient/eligibilityaccounts", "{\"EligibilityAccounts\":[{\"EmployerAccountId\":\"" + account + "\",\"Name\":\"Acme\"},{\"Name\":\"Other\"}]}");
            var accounts = await patients.GetEligibilityAccounts();
            Sent(backend, "GET", "/patient/eligibilityaccounts");
            Ok(accounts);
            Assert.Equal(account, accounts.EligibilityAccounts[0].EmployerAccountId);
            Assert.Equal("Other", accounts.EligibilityAccounts[1].Name);

            backend.Reply("patient/coreservices", "{\"IsAvailable\":true,\"Description\":\"all up\"}");
            // The reply's IsAvailable and Description are read into DorvoraCoreServices.
            var core = await patients.VerifyCoreServices();
            Sent(backend, "GET", "/patient/coreservices");
            Ok(core);
            Assert.True(core.DorvoraCoreServices.IsAvailable);
            Assert.Equal("all up", core.DorvoraCoreServices.Description);

            backend.Reply("account/securityquestions/update", "{}");
            // The answer list goes out under UserSecurityQuestions, with each question id as a
            // number.
            Ok(await patients.UpdateSecurityQuestions(new List<UserSecurityQuestion> { new UserSecurityQuestion { SecurityQuestionId = 2, Answer = "Rome" } }));
            var sent = Sent(backend, "POST", "/account/securityquestions/update")["UserSecurityQuestions"][0];
            Assert.Equal(2, (int)sent["SecurityQuestionId"]);
            Assert.Equal("Rome", (string)sent["Answer"]);
        }

        [Fact]
        public async Task InsuranceListsAddsUpdatesDeletesAndSendsCard()
        {
            using var backend = new BackendRun();
            backend.Reply("insurance/info", "{\"Insurances\":[{\"InsuranceId\":\"I1\",\"Name\":\"Blue\"},{\"InsuranceId\":\"I2\",\"Name\":\"Red\"}]}");
            var insurances = await patients.GetInsuranceInfo();
            Sent(backend, "GET", "/insurance/info");
            Ok(insurances);
            Assert.Equal("Red", insurances.Insurances[1].Name);

            backend.Reply("insurance/patientrelationships", "{\"RelationshipTypes\":[{\"RelationshipTypeId\":1,\"Name\":\"Self\"},{\"RelationshipTypeId\":3,\"Name\":\"Spouse\"}]}");
            var relationships = await patients.GetPatientRelationships();
            Sent(backend, "GET", "/insurance/patientrelationships");
            Ok(relationships);
            Assert.Equal(3, relationships.RelationshipTypes[1].RelationshipTypeId);

            backend.Reply("patient/P1/insurance", "{\"PatientInsurances\":[{\"PatientInsuranceId\":\"PI1\",\"SubscriberId\":\"S1\"},{\"PatientInsuranceId\":\"PI2\",\"SubscriberDateOfBirth\":\"1980-02-03T00:00:00\"}]}");
            // Passing true gives rte=true in the query, and the second insurance's date string is
            // parsed into a DateTime.
            var mine = await patients.GetPatientInsuranceInfo("P1", true);
            Sent(backend, "GET", "/patient/P1/insurance?rte=true");
            Ok(mine);
            Assert.Equal("S1", mine.PatientInsurances[0].SubscriberId);
            Assert.Equal(new DateTime(1980, 2, 3), mine.PatientInsurances[1].SubscriberDateOfBirth);

            backend.Reply("patient/P1/insurance/add", "{}");
            // The positional arguments map onto body fields. The six string fields checked below
            // are sent exactly as given.
            Ok(await patients.AddPatientInsuranceInfo("P1", "I1", "S1", "Ann", "Lee", new DateTime(1980, 2, 3), "G1", null, "1", "front", "back"));
            var body = Sent(backend, "POST", "/patient/P1/insurance/add");
            Assert.Equal(new[] { "I1", "S1", "G1", "1", "front", "back" }, new[] { "InsuranceId", "SubscriberId", "SubscriberGroupNumber", "RelationshipToSubscriberId", "InsuranceCardImageDataFront", "InsuranceCardImageDataBack" }.Select(k => (string)body[k]));

            backend.Reply("patient/P1/insurance/PI1", "{}");
            // Deletion uses DELETE, with both ids in the path.
            Ok(await patients.DeletePatientInsuranceInfo("P1", "PI1"));
            Sent(backend, "DELETE", "/patient/P1/insurance/PI1");

            backend.Reply("patient/P1/insurance/PI1/update", "{\"PatientInsurance\":{\"PatientInsuranceId\":\"PI1\",\"InsuranceId\":\"I2\"}}");
            // The update body carries the lowercase key isRTE and the key DeleteImage, both set to
            // true from the arguments.
            var updated = await patients.UpdatePatientInsuranceInfo("P1", "PI1", "I2", "S1", "Ann", "Lee", null, "G1", null, true, "1", true, null, null);
            body = Sent(backend, "POST", "/patient/P1/insurance/PI1/update");
            Assert.True((bool)body["isRTE"] && (bool)body["DeleteImage"]);
            Assert.Equal("I2", (string)body["InsuranceId"]);
            Ok(updated);
            Assert.Equal("I2", updated.PatientInsurance.InsuranceId);

            backend.Reply("visit/V1/insurance", "{\"PatientInsurance\":{\"PatientInsuranceId\":\"PI3\"}}");
            // The visit id goes in the path, and SaveInsurance in the body is true from the
            // argument.
            var used = await patients.UseSavedOrNewInsurance("V1", null, "I1", "S1", true, "Ann", "Lee", null, "G1", null, "1", null, null);
            body = Sent(backend, "POST", "/visit/V1/insurance");
            Assert.True((bool)body["SaveInsurance"]);
            Assert.Equal("I1", (string)body["InsuranceId"]);
            Ok(used);
            Assert.Equal("PI3", used.PatientInsurance.PatientInsuranceId);

            // The stand-in answers an empty reply file with an empty body: success.
            backend.Reply("insurance/PI1/sendcardtoehr", "");
            Ok(await patients.SendInsuranceCardToEhr("PI1"));
            Assert.Null(Sent(backend, "POST", "/insurance/PI1/sendcardtoehr"));
        }

        [Fact]
        public async Task DependentsListedAddedInvitedDeletedAndUnlinked()
        {
            using var backend = new BackendRun();
            // One reply serves all four dependent calls below, and the second patient's date
            // string parses into a DateTime.
            const string two = "{\"Patients\":[{\"PatientIdEncrypted\":\"D1\",\"FirstName\":\"Kim\"},{\"PatientIdEncrypted\":\"D2\",\"DateOfBirth\":\"2015-06-07T00:00:00\"}]}";
            backend.Reply("patient/P1/dependents", two);
            var dependents = await patients.GetDependentInfo("P1");
            Sent(backend, "GET", "/patient/P1/dependents");
            Ok(dependents);
            Assert.Equal("Kim", dependents.Patients[0].FirstName);
            Assert.Equal(new DateTime(2015, 6, 7), dependents.Patients[1].DateOfBirth);

            backend.Reply("patient/dependents/unregistered", two);
            var unregistered = await patients.GetUnRegisteredDependents();
            Sent(backend, "GET", "/patient/dependents/unregistered");
            Assert.Equal("D2", unregistered.Patients[1].PatientIdEncrypted);

            backend.Reply("registration/addunregistereddependents", two);
            // AddUnRegisteredDependents posts a bare array and renames fields: ContactId goes out
            // as CrmContactId and RelationshipId as RelationshipTypeId.
            var kid = new Patient { ContactId = "C1", FirstName = "Kim", RelationshipId = 2, PatientLanguageId = 1, CareAuthorizationAccepted = true };
            var added = await patients.AddUnRegisteredDependents(new List<Patient> { kid, new Patient { ContactId = "C2" } });
            var list = (JArray)Sent(backend, "POST", "/registration/addunregistereddependents");
            Assert.Equal(new[] { "C1", "C2" }, list.Select(d => (string)d["CrmContactId"]));
            Assert.Equal(2, (long)list[0]["RelationshipTypeId"]);
            Assert.True((bool)list[0]["CareAuthorizationAccepted"]);
            Assert.Equal(2, added.Patients.Count);

            backend.Reply("registration/adddependent", two);
            var employer = Guid.NewGuid();
            // The employer Guid is sent in the body and parsed back as a Guid.
            var dependent = await patients.AddDependent("Kim", "Lee", 2, "F", new DateTime(2015, 6, 7), employer, "S1", 1, true);
            var body = Sent(backend, "POST", "/registration/adddependent");
            Assert.Equal(employer, (Guid)body["EmployerAccountId"]);
            Assert.Equal(new[] { "Kim", "Lee", "F", "S1" }, new[] { "FirstName", "LastName", "Gender", "SubscriberId" }.Select(k => (string)body[k]));
            Ok(dependent);
            Assert.Equal("D2", dependent.Patients[1].PatientIdEncrypted);

            backend.Reply("registration/inviteadultdependent", "{}");
            Ok(await patients.InviteAdultDependent("kim@x.y", "D1"));
            body = Sent(backend, "POST", "/registration/inviteadultdependent");
            Assert.Equal("kim@x.y", (string)body["EmailAddress"]);
            Assert.Equal("D1", (string)body["PatientIdEncrypted"]);

            backend.Reply("registration/deletedependent", "{\"Patients\":[{\"PatientIdEncrypted\":\"D2\"}]}");
            var deleted = await patients.DeleteDependent("D1");
            // The delete reply lists the dependents that remain.
            Assert.Equal("D1", (string)Sent(backend, "POST", "/registration/deletedependent")["PatientIdEncrypted"]);
            Assert.Equal("D2", deleted.Patients.Single().PatientIdEncrypted);

            backend.Reply("patient/D1/removeassociation", "{}");
            Ok(await patients.RemoveAssociation("D1"));
            // RemoveAssociation sends the id only in the path, with no body.
            Assert.Null(Sent(backend, "POST", "/patient/D1/removeassociation"));
        }

        [Fact]
        public async Task ProfilePictureAndServiceCode()
        {
            using var backend = new BackendRun();
            backend.Reply("patient/P1/profilepicture/lastupdate", "{\"PatientIdEncrypted\":\"P1\",\"ImageData\":\"old\"}");
            // LastProfileUpdate sends the patient id twice, in the path and in the body. Its
            // result needs a cast to reach ImageData.
            var last = (ProfilePictureResponse)await patients.LastProfileUpdate("P1");
            Assert.Equal("P1", (string)Sent(backend, "POST", "/patient/P1/profilepicture/lastupdate")["PatientIdEncrypted"]);
            Assert.Equal("old", last.ImageData);

            backend.Reply("patient/profilepicture/clear", "{\"PatientIdEncrypted\":\"P1\"}");
            var cleared = await patients.ClearProfilePicture("P1");
            Assert.Equal("P1", (string)Sent(backend, "POST", "/patient/profilepicture/clear")["PatientIdEncrypted"]);
            Ok(cleared);
            // The clear reply has no ImageData, so the property stays null.
            Assert.Null(cleared.ImageData);

            backend.Reply("patient/profilepicture/save", "{\"PatientIdEncrypted\":\"P1\",\"ImageData\":\"new\"}");
            var saved = await patients.SaveProfilePicture("P1", "new", "pic.jpg");
            var body = Sent(backend, "POST", "/patient/profilepicture/save");
            Assert.Equal(new[] { "P1", "new", "pic.jpg" }, new[] { "PatientIdEncrypted", "ImageData", "TemporaryFileName" }.Select(k => (string)body[k]));
            Assert.Equal("new", saved.ImageData);

            backend.Reply("patient/P1/servicecode", "{}");
            Ok(await patients.AddServiceCode("P1", "A B"));
            // The code goes in the query, escaped so that "A B" becomes A%20B, and the request has
            // no body.
            Assert.Null(Sent(backend, "POST", "/patient/P1/servicecode?code=A%20B"));
        }

        [Fact]
        public async Task TytoPairingAndTerms()
        {
            using var backend = new BackendRun();
            backend.Reply("tyto/pairing", "{\"PairingCode\":\"PC1\",\"QrCodeImageData\":\"qr\"}");
            // Patient pairing sends PatientId with a null StationId, and station pairing below
            // sends the reverse. Both send Ssid and SsidPassword.
            var pairing = await patients.GetTytoPairingInfo("P1", "home", "secret");
            var body = Sent(backend, "POST", "/tyto/pairing");
            Assert.Equal(new[] { "P1", null, "home", "secret" }, new[] { "PatientId", "StationId", "Ssid", "SsidPassword" }.Select(k => (string)body[k]));
            Ok(pairing);
            Assert.Equal("PC1", pairing.PairingCode);
            Assert.Equal("qr", pairing.QrCodeImageData);

            backend.Reply("tyto/terms", "{\"TermsVersion\":\"2\",\"TermsText\":\"Be kind\"}");
            var terms = await patients.GetTytoTermsInfo();
            Sent(backend, "GET", "/tyto/terms");
            Ok(terms);
            Assert.Equal("Be kind", terms.TermsText);

            backend.Reply("tyto/stationpairing", "{\"PairingCode\":\"PC2\"}");
            var station = await patients.GetTytoStationPairingInfo("ST1", "home", "secret");
            body = Sent(backend, "POST", "/tyto/stationpairing");
            Assert.Equal(new[] { null, "ST1" }, new[] { "PatientId", "StationId" }.Select(k => (string)body[k]));
            Assert.Equal("PC2", station.PairingCode);
        }

        [Fact]
        public async Task ListRepliesThatAreObjectsAreParseFailures()
        {
            using var backend = new BackendRun();
            var lookup = new LookupService(User, Password);
            var providers = new ProviderService(User, Password);
            var admin = new UserAdminService(User, Password);
            // No reply files: every call gets the stand-in's 404 object {"message": ...}.
            var responses = new ServiceResponse[]
            {
                await lookup.MedicationSearch("a"),
                await providers.GetMedicalSpecialties(),
                await providers.GetOnDemandProviders("TX", "1"),
                await admin.GetSecurityQuestions(),
                await admin.GetUserSecurityQuestions(),
            };
            Assert.All(responses, r =>
            {
                Assert.False(r.Successful);
                Assert.Equal("error_parse_service_response", r.Messages.Single().Code);
            });
        }
    }
}
