using System;

namespace Allabex.Core.Exceptions
{
    /// <summary>
    /// How an error is shown: as a warning or as an error, with the recommendations of its soft
    /// exceptions.
    /// </summary>
    public class ExceptionInfo
    {
        public bool TreatAsWarning { get; private set; }

        public string Recommendations { get; private set; }

        public bool HasRecommendations
        {
            get { return !string.IsNullOrEmpty(Recommendations); }
        }

        /// <summary>
        /// A chain with a soft exception is a warning; the recommendations of its soft
        /// exceptions are joined one per line.
        /// </summary>
        public static ExceptionInfo GetExceptionInfo(Exception exception)
        {
            var info = new ExceptionInfo();
            foreach (var inner in exception.AllExceptions())
            {
                var soft = inner as SoftException;
                if (soft == null)
                    continue;
                info.TreatAsWarning = true;
                if (!string.IsNullOrEmpty(soft.Recommendation))
                    info.Recommendations = string.IsNullOrEmpty(info.Recommendations)
                        ? soft.Recommendation
                        : info.Recommendations + Environment.NewLine + soft.Recommendation;
            }
            return info;
        }
    }
}
