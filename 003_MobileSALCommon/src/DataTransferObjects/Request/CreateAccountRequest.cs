/*
 * Carries the data for creating an account: names, birth date, email, user name and password,
 * security answers, and invitation and scheduled visit tokens and an id.
 */
using Mobile.VELTALOR.Common;
using System;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class CreateAccountRequest
    {
        public string FirstName { get; set; }
        public string InvitationToken { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string EmailAddress { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Each entry pairs a SecurityQuestionId with its answer, and a null list serializes
        /// differently from an empty one.
        /// </summary>
        public List<CreateAccountSecurityQuestion> SecurityQuestionAnswers { get; set; }
        public string ScheduledVisitToken { get; set; }
        public string ScheduledVisitId { get; set; }
    }
}
