/*
 * Carries the outcome of a token validation: a TokenValidationResult on success, an HTTP status
 * with the exception behind a failure, or all three together. IsError and Error depend on
 * Exception alone, so a response counts as failed only when an exception was supplied.
 */
using System;
using Microsoft.IdentityModel.Tokens;
using System.Net;

namespace Allabex.IdentityModel {
    public class TokenValidationResponse {

        public TokenValidationResult ValidationResult { get; }
        public HttpStatusCode HttpStatusCode { get; }
        public Exception Exception { get; }

        public string Error { get => Exception?.Message; }
        public bool IsError { get => Exception != null; }

        /// <summary>
        /// Success form: HttpStatusCode stays at its default value 0.
        /// </summary>
        public TokenValidationResponse(TokenValidationResult validationResult)
        {
            ValidationResult = validationResult;
        }
        public TokenValidationResponse(HttpStatusCode httpStatusCode, Exception exception)
        {
            HttpStatusCode = httpStatusCode;
            Exception = exception;
        }
        public TokenValidationResponse(HttpStatusCode httpStatusCode, Exception exception, TokenValidationResult validationResult){
            ValidationResult = validationResult;
            HttpStatusCode = httpStatusCode;
            Exception = exception;
        }
    }
}
