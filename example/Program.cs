/*
 * Reads the HTML file named by the first command-line argument and validates it twice with one
 * validator: first in the default mode with anchor links checked, then in simple regex mode. Each
 * run prints a header and either a success line or the result's error text.
 */
using System;
using WebApplication.Base.BusinessObject;

public class CProgram
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("Usage: dotnet run --project example -- <file.html>");
            // With no file argument, usage is printed and the exit code is 1; otherwise the exit
            // code is 0 whatever the validation outcome.
            return 1;
        }

        string content = System.IO.File.ReadAllText(args[0]);
        CHtmlValidatorBase validator = new CHtmlValidatorBase();

        Report("Parser mode, with anchor check", validator.Validate(new CHtmlValidationOptions { Content = content, IsValidateAnchorLinks = true }));
        Report("Simple mode", validator.Validate(new CHtmlValidationOptions { Content = content, UseSimpleRegex = true }));
        return 0;
    }

    static void Report(string mode, CHtmlValidationResult result)
    {
        Console.WriteLine("== " + mode + " ==");
        // The delimiter carries its own newline so each error starts on its own line; the true
        // flag adds the error-count header line.
        Console.WriteLine(result.Success ? "The HTML content is valid." : result.ToErrorString("--" + Environment.NewLine, true));
    }
}
