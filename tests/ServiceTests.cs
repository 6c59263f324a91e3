/*
 * Tests how LoginService, LocationService and RegistrationService turn JSON reply bodies into
 * typed results, and what requests they send. ReplyValidationTests feeds raw strings straight into
 * the Validate methods, so no network is involved. LoginAndRegistrationTests runs each call
 * against a BackendRun that returns a canned body per relative path and records every request, so
 * each test can check both the parsed reply and the method, body, query, content type and
 * Authorization header that went out. The token tests also set the static ServiceConfiguration
 * fields (bearer token, refresh token, expiry), which every later call reads; this shared state is
 * why these tests are grouped in one collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.ServiceAccess;
using Mobile.VELTALOR.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// Reply validation, through a service as callers reach it.
    /// </summary>
    public class ReplyValidationTests
    {
        /// <summary>
        /// One error entry with every field filled. The login test also reuses it by dropping its
        /// leading brace with Substring(1), so that its ErrorMessages array can be appended to
        /// another JSON object.
        /// </summary>
        private const string Error = "{\"ErrorMessages\":[{\"Code\":\"bad_user\",\"AssociatedValueList\":[\"x\"],\"IsError\":true,\"Messages\":[\"Bad user\"]}]}";
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own service,
        /// although the Validate calls keep no state between them.
        /// </summary>
        private readonly LoginService _service = new LoginService();

        [Fact]
        public void GenericAndTypedRepliesTakeTheirMessages()
        {
            // An empty object carries no messages and counts as a success.
            Assert.True(_service.ValidateGenericResponse("{}").Successful);

            // The entry's Code, AssociatedValueList and Messages are expected to come back as
            // Code, AssociatedValues and UserMessages, and IsError true makes the whole reply
            // fail.
            var failed = _service.ValidateGenericResponse(Error);
            Assert.False(failed.Successful);
            var message = Assert.Single(failed.Messages);
            Assert.Equal("bad_user", message.Code);
            Assert.Equal(new List<string> { "x" }, message.AssociatedValues);
            Assert.Equal(new List<string> { "Bad user" }, message.UserMessages);

            // The typed overload fills the response type's own fields from the same JSON and still
            // reports Successful.
            var typed = _service.ValidateResponse<AppVersionResponse>("{\"AppVersion\":\"2.1\"}");
            Assert.True(typed.Successful);
            Assert.Equal("2.1", typed.AppVersion);
        }

        [Fact]
        public void MessageParsingRules()
        {
            // Success codes are skipped; UserMessages are read when there are no ErrorMessages.
            Assert.True(_service.ValidateGenericResponse("{\"UserMessages\":[{\"Code\":\" GEN_SUCCESS \",\"AssociatedValueList\":[],\"IsError\":false}]}").Successful);
            // A non-success code from UserMessages is still reported as a message.
            var user = _service.ValidateGenericResponse("{\"UserMessages\":[{\"Code\":\"warn\",\"AssociatedValueList\":[],\"IsError\":false}]}");
            Assert.Equal("warn", Assert.Single(user.Messages).Code);

            // With no message arrays, a top-level Message becomes a single http_error entry whose
            // text is the user message.
            var plain = _service.ValidateGenericResponse("{\"Message\":\"Server down\"}");
            Assert.Equal("http_error", Assert.Single(plain.Messages).Code);
            Assert.Equal("Server down", plain.Messages[0].UserMessages.Single());
            // The lowercase form is also read, and an errorCode, when present, replaces http_error
            // as the code.
            Assert.Equal("E42", _service.ValidateGenericResponse("{\"message\":\"x\",\"errorCode\":\"E42\"}").Messages[0].Code);

            // An entry with only a Code is still read, as an error.
            Assert.True(Assert.Single(_service.ValidateGenericResponse("{\"ErrorMessages\":[{\"Code\":\"c\"}]}").Messages).IsError);

            // Neither text that is not JSON nor ErrorMessages given as an object instead of an
            // array throws. The parse error is checked as the last message, so other messages may
            // come before it.
            foreach (var broken in new[] { "not json", "{\"ErrorMessages\":{}}" })
            {
                var reply = _service.ValidateResponse<AppVersionResponse>(broken);
                Assert.False(reply.Successful);
                Assert.Equal("error_parse_service_response", reply.Messages.Last().Code);
            }
        }

        [Fact]
        public void LoginNeedsUserInfoWithAUserId()
        {
            // The second argument is the user name the caller signed in with; success needs a
            // UserInfo that carries UserIdEncrypted.
            var ok = _service.ValidateLoginResponse("{\"UserInfo\":{\"UserIdEncrypted\":\"u1\",\"UserName\":\"ann\"}}", "ann");
            Assert.True(ok.Successful);
            Assert.Equal("ann", ok.UserInfo.UserName);

            Assert.False(_service.ValidateLoginResponse("{}", "ann").Successful);
            Assert.False(_service.ValidateLoginResponse("{\"UserInfo\":{\"UserName\":\"ann\"}}", "ann").Successful);
            // The body has a user id but also the spliced error list, so error messages fail the
            // login even when the user data is complete.
            Assert.False(_service.ValidateLoginResponse("{\"UserInfo\":{\"UserIdEncrypted\":\"u1\"}," + Error.Substring(1), "ann").Successful);
        }

        [Fact]
        public void DoctorLoginKeepsScheduleInUtcAndFailsOnErrorsOnly()
        {
            // An informational UserMessages entry does not fail a doctor login; only error entries
            // do, as the final assertion shows.
            var reply = _service.ValidateDoctorLoginResponse(
                "{\"Doctor\":{\"DoctorId\":\"d1\",\"Name\":\"Dr A\"},\"CurrentSchedule\":{\"StartTime\":\"2026-01-02T08:00:00\",\"EndTime\":\"2026-01-02T16:00:00\"}," +
                "\"UserMessages\":[{\"Code\":\"info\",\"AssociatedValueList\":[],\"IsError\":false}]}", "dr");
            Assert.True(reply.Successful);
            Assert.Equal("Dr A", reply.Doctor.Name);
            // Schedule times that have no offset are marked UTC and keep the clock time they were
            // sent with; the end time stays 16:00 and is not shifted by the local time zone.
            Assert.Equal(DateTimeKind.Utc, reply.CurrentSchedule.StartTime.Kind);
            Assert.Equal(new DateTime(2026, 1, 2, 16, 0, 0, DateTimeKind.Utc), reply.CurrentSchedule.EndTime);
            Assert.False(_service.ValidateDoctorLoginResponse(Error, "dr").Successful);
        }

        [Fact]
        public void MultiFactorReplies()
        {
            // The MFA setup reply is a bare JSON boolean, read into Result, and an object in its
            // place fails.
            Assert.True(_service.ValidateSetupMFAResponse("true").Result);
            Assert.False(_service.ValidateSetupMFAResponse("{}").Successful);
            // IsSuccess decides the code check's outcome, and an empty body fails instead of
            // throwing.
            Assert.True(_service.ValidateMFACodeResponse("{\"IsSuccess\":true}").Successful);
            Assert.False(_service.ValidateMFACodeResponse("{\"IsSuccess\":false}").Successful);
            Assert.False(_service.ValidateMFACodeResponse("").Successful);
            // Configuration replies succeed unless they carry a message, and a plain Message is
            // enough to fail them.
            Assert.True(_service.ValidateGetMultiFactorAuthConfigurationResponse("{}").Successful);
            Assert.False(_service.ValidateGetMultiFactorAuthConfigurationResponse("{\"Message\":\"locked\"}").Successful);
        }
    }

    /// <summary>
    /// Sign-in, tokens, password reset, app version, geocoding and registration against the backend
    /// stand-in.
    /// </summary>
    [Collection("backend")]
    public class LoginAndRegistrationTests
    {
        /// <summary>
        /// The test class belongs to the "backend" collection, so xUnit runs these tests one at a
        /// time; they share the static ServiceConfiguration state and a backend that replaces the
        /// service address.
        /// </summary>
        [Fact]
        public async Task LogInSendsTheDeviceAndReadsTheUser()
        {
            // Disposing the BackendRun at the end of the test stops it. Reply registers a body for
            // a path relative to the base address, and Last is the most recent request received.
            using var backend = new BackendRun();
            backend.Reply("account/patient/login", "{\"UserInfo\":{\"UserIdEncrypted\":\"u1\",\"UserName\":\"ann\",\"PatientIdEncrypted\":\"p1\"}}");

            var reply = await new LoginService().LogIn("ann", "secret", "3.0", false, "visit-1");

            Assert.True(reply.Successful);
            Assert.Equal("p1", reply.UserInfo.PatientIdEncrypted);
            // LogIn has no device arguments, so DeviceType and OsVersion in the body are filled in
            // by the service itself.
            Assert.Equal("POST", backend.Last.Method);
            var body = JObject.Parse(backend.Last.Body);
            Assert.Equal("ann", (string)body["UserName"]);
            Assert.Equal("visit-1", (string)body["VisitToken"]);
            Assert.Equal("Android: Generic Stand-in Device", (string)body["DeviceType"]);
            Assert.Equal("13", (string)body["OsVersion"]);
        }

        [Fact]
        public async Task MissingReplyGivesHttpErrorAndMissingUserInfoFails()
        {
            using var backend = new BackendRun();
            // No reply is registered for the login path, and the failure surfaces as an http_error
            // message instead of an exception.
            var missing = await new LoginService().LogIn("ann", "secret", "3.0", false, null);
            Assert.False(missing.Successful);
            Assert.Equal("http_error", missing.Messages[0].Code);

            // An explicit null UserInfo fails just as a missing one does.
            backend.Reply("account/patient/login", "{\"UserInfo\":null}");
            Assert.False((await new LoginService().LogIn("ann", "secret", "3.0", false, null)).Successful);
        }

        [Fact]
        public async Task BearerTokenIsRequestedWithoutAuthAndThenSent()
        {
            using var backend = new BackendRun();
            backend.Reply("token", "{\"access_token\":\"tok\",\"refresh_token\":\"r1\",\"expires_in\":3600}");
            backend.Reply("lookup/appversion", "{\"AppName\":\"android\",\"AppVersion\":\"4.2\"}");
            // The current token is set to expire an hour from now, so no renewal runs first. This
            // lets the test show that the token request itself goes out without an Authorization
            // header.
            ServiceConfiguration.BearerAuthToken = "old";
            ServiceConfiguration.BearerTokenExpiry = DateTime.UtcNow.AddHours(1);

            var token = await new LoginService().RequestBearerToken("a&b", "p w", "key", "123");

            Assert.True(token.Successful);
            Assert.Equal("tok", token.AccessToken);
            Assert.Equal(3600, token.ExpiresIn);
            Assert.Null(backend.Last.Authorization);
            // The body is form-encoded: "&" becomes %26 and the space becomes %20, and the two MFA
            // arguments add mfa_authenticator and mfa_token after the password grant fields.
            Assert.Equal("grant_type=password&username=a%26b&password=p%20w&mfa_authenticator=key&mfa_token=123", backend.Last.Body);
            Assert.StartsWith("application/x-www-form-urlencoded", backend.Last.ContentType);

            // The test copies the new token into ServiceConfiguration itself; later calls then
            // send it as "Bearer tok".
            ServiceConfiguration.BearerAuthToken = token.AccessToken;
            var version = await new LoginService().GetCurrentAppVersion("android");
            Assert.Equal("4.2", version.AppVersion);
            Assert.Equal("Bearer tok", backend.Last.Authorization);
            Assert.True((await new LoginService().GetServerURLStatus("android")).Successful);
            Assert.Equal("Bearer tok", backend.Last.Authorization);
        }

        [Fact]
        public async Task TokenAboutToExpireIsRenewedBeforeTheCall()
        {
            // The token reply sets expires_in to 600 and has no refresh_token.
            using var backend = new BackendRun();
            backend.Reply("token", "{\"access_token\":\"new\",\"expires_in\":600}");
            backend.Reply("lookup/appversion", "{}");
            ServiceConfiguration.BearerAuthToken = "old";
            ServiceConfiguration.RefreshToken = "r1";
            // An expiry only 30 seconds away is close enough that the next call renews the token
            // first.
            ServiceConfiguration.BearerTokenExpiry = DateTime.UtcNow.AddSeconds(30);

            await new LoginService().GetCurrentAppVersion("android");

            // Requests holds every request in arrival order: first the refresh-token grant with no
            // Authorization header, then the real call carrying the new token.
            var requests = backend.Server.Requests;
            Assert.Equal(2, requests.Count);
            Assert.Equal("/token", requests[0].Path);
            Assert.Equal("grant_type=refresh_token&refresh_token=r1", requests[0].Body);
            Assert.Null(requests[0].Authorization);
            Assert.Equal("Bearer new", requests[1].Authorization);
            // The refresh token is kept when the reply gives none, and the expiry is moved about
            // 600 seconds ahead, so more than 9 minutes from now.
            Assert.Equal("r1", ServiceConfiguration.RefreshToken);
            Assert.True(ServiceConfiguration.BearerTokenExpiry > DateTime.UtcNow.AddMinutes(9));

            // With the new expiry far off, this call adds one request and no second refresh.
            await new LoginService().GetCurrentAppVersion("android");
            Assert.Equal(3, backend.Server.Requests.Count);
        }

        [Fact]
        public async Task BearerTokenErrorAndBrokenReply()
        {
            using var backend = new BackendRun();
            // The OAuth error_description is copied into ErrorMessage. Without MFA arguments the
            // body has only the three password-grant fields.
            backend.Reply("token", "{\"error\":\"invalid_grant\",\"error_description\":\"Bad password\"}");
            var refused = await new LoginService().RequestBearerToken("ann", "bad");
            Assert.False(refused.Successful);
            Assert.Equal("Bad password", refused.ErrorMessage);
            Assert.Equal("grant_type=password&username=ann&password=bad", backend.Last.Body);

            // A reply that is not JSON fails instead of throwing.
            backend.Reply("token", "<html>");
            Assert.False((await new LoginService().RequestBearerToken("ann", "bad")).Successful);
        }

        [Fact]
        public async Task ThirdPartySignIns()
        {
            using var backend = new BackendRun();
            var service = new LoginService();
            // TokenApiUrl travels as the tokenApiUrl query value, fully escaped, as the next
            // assertions show.
            var idp = new IdentityProvider { TokenApiUrl = "https://idp.example/api" };
            backend.Reply("token/openidconnect", "{\"access_token\":\"oidc\"}");
            backend.Reply("token/epic/thirdparty", "{\"access_token\":\"epic3\"}");
            backend.Reply("token/epic/direct", "{\"access_token\":\"epic\"}");
            // The metadata nests url/valueUri pairs under rest, security and extension. Discovery
            // maps "authorize" to AuthorizeUrl and "token" to TokenUrl, whatever their order.
            backend.Reply("fhir/metadata", "{\"rest\":[{\"security\":{\"extension\":[{\"extension\":[" +
                "{\"url\":\"token\",\"valueUri\":\"https://t\"},{\"url\":\"authorize\",\"valueUri\":\"https://a\"}]}]}}]}");

            Assert.Equal("oidc", (await service.OpenIdConnectLogIn(idp, "at")).AccessToken);
            Assert.Equal("/token/openidconnect?tokenApiUrl=https%3A%2F%2Fidp.example%2Fapi", backend.Last.PathAndQuery);
            Assert.Equal("at", (string)JObject.Parse(backend.Last.Body)["OpenIdConnectAccessToken"]);
            Assert.Equal("epic3", (await service.EpicThirdPartyLogIn("iss1", "launch1")).AccessToken);
            Assert.Equal("launch1", (string)JObject.Parse(backend.Last.Body)["LaunchToken"]);
            var direct = await service.EpicDirectLogIn(idp, "code1", "android");
            Assert.True(direct.Successful);
            Assert.Equal("code1", (string)JObject.Parse(backend.Last.Body)["AuthorizationCode"]);

            // Discovery takes an absolute URL and optional extra request headers. A null header
            // map is accepted, as the last call shows.
            var disco = await service.DiscoverServiceConfigurationForEpic(backend.Server.BaseAddress + "/fhir/metadata", new Dictionary<string, string> { { "Accept", "application/json" } });
            Assert.True(disco.Successful);
            Assert.Equal("https://a", disco.AuthorizeUrl);
            Assert.Equal("https://t", disco.TokenUrl);

            // With an empty rest array no endpoints are found, and discovery fails.
            backend.Reply("fhir/metadata", "{\"rest\":[]}");
            Assert.False((await service.DiscoverServiceConfigurationForEpic(backend.Server.BaseAddress + "/fhir/metadata", null)).Successful);
        }

        [Fact]
        public async Task PasswordResetAndInvitation()
        {
            using var backend = new BackendRun();
            var service = new LoginService();
            backend.Reply("account/password/reset", "{\"UserMessages\":[{\"Code\":\"PWDRES_EMAILSENT\",\"AssociatedValueList\":[],\"IsError\":false}]}");
            backend.Reply("account/password/reset/info", "{\"SecurityQuestionId\":4,\"SecurityQuestion\":\"First pet?\"}");
            backend.Reply("account/password/reset/new", "{\"ErrorMessages\":[{\"Code\":\"pwd_weak\",\"AssociatedValueList\":[],\"IsError\":true}]}");
            // The invitation token is part of the path, space included, and the lookup is sent as
            // a POST.
            backend.Reply("account/invitation/inv 1", "{\"FirstName\":\"Ann\",\"EmailAddress\":\"ann@example.com\"}");

            Assert.True((await service.ResetPassword("ann")).Successful);
            Assert.Equal("ann", (string)JObject.Parse(backend.Last.Body)["EmailAddressOrUserName"]);

            // The first argument is the token and the second the user id, yet the query puts
            // userId first and escapes "&" in the token.
            var info = await service.ResetPasswordInfo("tok&1", "u1");
            Assert.Equal("First pet?", info.SecurityQuestion);
            Assert.Equal("/account/password/reset/info?userId=u1&token=tok%261", backend.Last.PathAndQuery);

            // The arguments are user id, token, security question id, answer and new password; an
            // error entry in the reply comes back in Messages.
            var changed = await service.ResetPasswordNewPassword("u1", "tok", 4, "Rex", "n3w");
            Assert.Equal("pwd_weak", Assert.Single(changed.Messages).Code);
            Assert.Equal(4, (int)JObject.Parse(backend.Last.Body)["SecurityQuestionId"]);

            var invited = await service.RegisterNewUserInfo("inv 1");
            Assert.Equal("ann@example.com", invited.EmailAddress);
            Assert.Equal("POST", backend.Last.Method);
        }

        [Fact]
        public async Task ServerStatusFollowsTheHttpStatus()
        {
            using var backend = new BackendRun();
            // With nothing registered the status call fails, and it still sends AppName in a JSON
            // body.
            Assert.False((await new LoginService().GetServerURLStatus("android")).Successful);
            Assert.Equal("android", (string)JObject.Parse(backend.Last.Body)["AppName"]);
        }

        [Fact]
        public async Task GeoCodeReadsTheFirstLocationAndTheStatus()
        {
            using var backend = new BackendRun();
            // Only the first result's location is read, as float latitude and longitude; the
            // address parts go into the query, with spaces escaped as %20.
            backend.Reply("geocode", "{\"results\":[{\"geometry\":{\"location\":{\"lat\":40.5,\"lng\":-74.25}}}],\"status\":\"OK\"}");

            var found = await new LocationService().GetGeoCode("1 Main St", "Springfield", "IL", "62701");

            Assert.True(found.Successful);
            Assert.Equal(40.5f, found.GeoLocation.Latitude);
            Assert.Equal(-74.25f, found.GeoLocation.Longitude);
            Assert.Equal("/geocode?address=1%20Main%20St&city=Springfield&state=IL&zip=62701", backend.Last.PathAndQuery);

            // ZERO_RESULTS gives two messages in this order: the failed lookup, then the failed
            // result parsing.
            backend.Reply("geocode", "{\"results\":[],\"status\":\"ZERO_RESULTS\"}");
            var none = await new LocationService().GetGeoCode("x", "y", "z", "0");
            Assert.Equal(new[] { "geo_code_lookup_failed", "geo_code_lookup_parse_results_failed" }, none.Messages.Select(m => m.Code));

            // An empty body gives only the generic parse error, with no geocode-specific messages.
            backend.Reply("geocode", "");
            Assert.Equal("error_parse_service_response", (await new LocationService().GetGeoCode("x", "y", "z", "0")).Messages.Single().Code);
        }

        [Fact]
        public async Task AccountCreation()
        {
            using var backend = new BackendRun();
            var service = new RegistrationService();
            backend.Reply("account/create/options", "{\"SecurityQuestions\":[{\"SecurityQuestionId\":1,\"Question\":\"Pet?\"},{\"SecurityQuestionId\":2,\"Question\":\"City?\"}]}");
            backend.Reply("account/create/usernameexists", "{\"UserNameExists\":true}");
            backend.Reply("account/create", "{\"UserIdEncrypted\":\"u9\",\"UserName\":\"ann\"}");

            var options = await service.StartCreateAccount();
            Assert.Equal("City?", options.SecurityQuestions[1].Question);
            Assert.True((await service.ValidateUserName("ann")).UserNameExists);
            Assert.Equal("ann", (string)JObject.Parse(backend.Last.Body)["UserName"]);

            // An empty middle name is sent as JSON null; the invitation token and the security
            // answers go into the body.
            var created = await service.CreateAccount("Ann", "Lee", "", new DateTime(1990, 5, 1), "ann@example.com", "ann", "pw",
                new List<CreateAccountSecurityQuestion> { new CreateAccountSecurityQuestion { SecurityQuestionId = 2, Answer = "Paris" } }, "inv", null, null);
            Assert.Equal("u9", created.UserIdEncrypted);
            var body = JObject.Parse(backend.Last.Body);
            Assert.Equal("Paris", (string)body["SecurityQuestionAnswers"][0]["Answer"]);
            Assert.Equal("inv", (string)body["InvitationToken"]);
            Assert.Equal(JTokenType.Null, body["MiddleName"].Type);

            // A JSON array where an object is expected yields a single parse-error message.
            backend.Reply("account/create", "[]");
            Assert.Equal("error_parse_service_response", (await service.CreateAccount("Ann", "Lee", "M", DateTime.Today, "e", "u", "p", null, null, null, null)).Messages.Single().Code);
        }

        [Fact]
        public async Task PatientRegistration()
        {
            using var backend = new BackendRun();
            var service = new RegistrationService();
            // The contact id is part of the path, space included.
            backend.Reply("registration/start/c 1", "{\"ContactId\":\"c 1\",\"FirstName\":\"Ann\"}");
            backend.Reply("lookup/patientrelationships", "{\"RelationshipTypes\":[{\"RelationshipTypeId\":1,\"Name\":\"Self\"},{\"RelationshipTypeId\":2,\"Name\":\"Child\"}]}");
            backend.Reply("registration/emailaddressexists", "{\"EmailAddressExists\":false}");
            backend.Reply("registration/checkeligibility", "{\"UserName\":\"ann\",\"AgreeToHipaa\":false}");
            backend.Reply("registration/adduser", "{\"UserInfo\":{\"UserIdEncrypted\":\"u2\"}}");

            Assert.Equal("Ann", (await service.StartRegistration("c 1")).RegistrationStart.FirstName);
            Assert.Equal("Child", (await service.GetPatientRelationships()).RelationshipTypes[1].Name);

            // The third argument is sent as CrmContactId.
            var exists = await service.CheckEmailAdressExists("ann@example.com", "p1", "c1");
            Assert.True(exists.Successful);
            Assert.False(exists.EmailAddressExists);
            Assert.Equal("c1", (string)JObject.Parse(backend.Last.Body)["CrmContactId"]);

            // Names are trimmed before sending: " Ann " and "Lee " arrive as "Ann" and "Lee".
            var eligible = await service.CheckEligibility(new DateTime(1990, 5, 1), " Ann ", null, "Lee ", null, "S1", "R1", 1, null, null, null, null);
            Assert.Equal("ann", eligible.NewUserEligibility.UserName);
            var sent = JObject.Parse(backend.Last.Body);
            Assert.Equal("Ann", (string)sent["FirstName"]);
            Assert.Equal("Lee", (string)sent["LastName"]);

            // AddUser sends AgreeToHipaa as true even though the eligibility reply had false. It
            // also adds the given application version and the device type filled in by the
            // service.
            var added = await service.AddUser(eligible.NewUserEligibility, "3.0");
            Assert.True(added.Successful);
            var user = JObject.Parse(backend.Last.Body);
            Assert.True((bool)user["AgreeToHipaa"]);
            Assert.Equal("3.0", (string)user["ApplicationVersion"]);
            Assert.Equal("Android: Generic Stand-in Device", (string)user["DeviceType"]);
        }
    }
}
