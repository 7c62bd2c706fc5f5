/*
 * Carries sign-in error details for display. The read-only title and caption texts come from
 * localized resources, and Error starts with the same title text until it is overwritten.
 */
namespace Allabex.WebNext.Core.Models.Error
{
    public class SignInError
    {
        public string? Error { get; set; } = LocalizableResources.SignInError_Title;
        public string ErrorDescription { get; set; } = "";
        public string Hint { get; set; } = "";
        public string RetryUrl { get; set; } = "/";
        public string Title { get; } = LocalizableResources.SignInError_Title;
        public string Header { get; } = LocalizableResources.SignInError_Header;
        public string UpperDesc { get; } = LocalizableResources.SignInError_UpperDesc;
        public string LowerDesc { get; } = LocalizableResources.SignInError_LowerDesc;
        public string RetryText { get; } = LocalizableResources.SignInError_RetryButton;

        /// <summary>
        /// Keeps all defaults, including RetryUrl "/" and empty description and hint.
        /// </summary>
        public SignInError()
        {
        
        }

        public SignInError(string pathBase, string error, string errorDescription, string hint)
        {
            Error = error;
            ErrorDescription = errorDescription;
            Hint = hint;
            // Builds the retry link from the controller name without its "Controller" suffix, so
            // pathBase "/app" gives "/app/OpenIdConnect/SignOut".
            RetryUrl = $"{pathBase}/{nameof(Controllers.OpenIdConnectController).Replace("Controller", "")}/{nameof(Controllers.OpenIdConnectController.SignOut)}";
        }
    }
}
