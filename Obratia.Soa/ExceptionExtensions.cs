/*
 * Flattens an exception chain into one colon-separated line that can optionally be truncated to a
 * maximum length.
 */
namespace Obratia.Soa
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ExceptionExtensions
    {
        /// <summary>
        /// Given an exception, it traverses the InnerException and converts to a string.
        /// </summary>
        /// <returns>Flattened exception message.</returns>
        public static string GetFlattenedMessage(this Exception exception, int maxLength = 0)
        {
            List<string> exceptionMessages = new List<string>();

            // Follows InnerException from the outermost exception inward and stops at the first
            // null exception or null message. Any exceptions nested below that point are not
            // included.
            while ((exception != null) && (exception.Message != null))
            {
                exceptionMessages.Add(exception.Message);

                exception = exception.InnerException;
            }

            // Distinct keeps the first occurrence of each message and drops later repeats. A
            // wrapper that repeats its inner message therefore appears only once.
            exceptionMessages = exceptionMessages.Distinct().ToList();

            // Removes trailing periods from every message except the last one, so the joined text
            // reads as "Outer: Inner." and not "Outer.: Inner.".
            for (int index = 0; index < exceptionMessages.Count - 1; index++)
            {
                exceptionMessages[index] = exceptionMessages[index].TrimEnd('.');
            }

            string flattenedMessage = string.Join(": ", exceptionMessages);

            // A maxLength of 3 or less turns truncation off. With maxLength 10, a 20-character
            // message becomes its first 7 characters followed by "...", which is 10 characters in
            // total.
            if ((maxLength > 3) && (flattenedMessage.Length > maxLength))
            {
                flattenedMessage = flattenedMessage.Substring(0, maxLength - 3) + "...";
            }

            return flattenedMessage;
        }
    }
}
