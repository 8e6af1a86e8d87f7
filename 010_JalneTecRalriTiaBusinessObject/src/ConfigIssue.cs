namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A problem, or the result of a check, in the configuration of the unit.
    /// </summary>
    public class ConfigIssue
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string ErrorDescription { get; set; }

        public IssueSeverities Severity { get; set; }

        public string Url { get; set; }

        public ConfigIssue()
        {
        }

        public ConfigIssue(string code, string name, string errorDescription, IssueSeverities severity)
        {
            Code = code;
            Name = name;
            ErrorDescription = errorDescription;
            Severity = severity;
        }

        /// <summary>
        /// Runs a check: a passing check gives an Info result, a failing one the given severity and
        /// a check that throws gives Unknown with the error's message.
        /// </summary>
        public static async Task<ConfigIssue> RunCheckAsync(string code, string name, string errorDescription, IssueSeverities severity, Func<Task<bool>> check)
        {
            try
            {
                return await check()
                    ? new ConfigIssue(code, name, string.Empty, IssueSeverities.Info)
                    : new ConfigIssue(code, name, errorDescription, severity);
            }
            catch (Exception ex)
            {
                return new ConfigIssue(code, name, ex.Message, IssueSeverities.Unknown);
            }
        }

        /// <summary>
        /// Reads a value and compares it with a minimum; the description is a format string that
        /// gets the minimum as {0} and the current value as {1}.
        /// </summary>
        public static ConfigIssue RunCheckMinValue(string code, string name, string errorDescriptionFormat, IssueSeverities severity, int minValue, Func<int> readValue)
        {
            try
            {
                int current = readValue();
                string description = string.Format(errorDescriptionFormat, minValue, current);
                return current >= minValue
                    ? new ConfigIssue(code, name, description, IssueSeverities.Info)
                    : new ConfigIssue(code, name, description, severity);
            }
            catch (Exception ex)
            {
                return new ConfigIssue(code, name, ex.Message, IssueSeverities.Unknown);
            }
        }
    }
}
