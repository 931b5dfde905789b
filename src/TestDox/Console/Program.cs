/*
 * Starts the command-line tool. It registers named log and output-writer implementations in a
 * StructureMap container, then resolves a session that loads the arguments. Only if loading
 * succeeds are the configured names made defaults, and the resolved logger and writer handed to
 * the session to run. Errors are printed to the console instead of escaping Main.
 */
using System;
using StructureMap;
using TestDox.Core;
using TestDox.Core.Output;

namespace TestDox.Console
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            try
            {
                ObjectFactory.Initialize(container => {
                                                     // Log and writer types are registered by name only,
                                                     // with no default; the default is set after loading.
                                                     container.For<ILog>().Singleton().AddInstances(
                                                         i => {
                                                              i.Is.Type<FileLog>().Named("file");
                                                              i.Is.Type<NullLog>().Named("null");
                                                         });
                                                     // IFeedback has one default, so anything the
                                                     // container builds that depends on it shares a
                                                     // single ConsoleFeedback.
                                                     container.For<IFeedback>().Singleton().Use<ConsoleFeedback>();

                                                     container.For<IOutputWriter>().AddInstances(
                                                        i => {
                                                                 // These names are what OutputWriterInstanceName must
                                                                 // match; an unknown name fails at resolution and
                                                                 // reaches the general catch.
                                                                 i.Is.Type<XmlOutputWriter>().Named("xml");
                                                                 i.Is.Type<TextOutputWriter>().Named("txt");
                                                                 i.Is.Type<HtmlOutputWriter>().Named("html");
                                                                 i.Is.Type<BriefHtmlOutputWriter>().Named("briefhtml");
                                                             }
                                                     );
                                                 });

                var session = ObjectFactory.GetInstance<TestDoxSession>();
                // If Load returns false, Main ends with nothing run and no message.
                if (session.Load(args))
                {
                    // The lambdas read session.Configuration when an instance is requested, so
                    // this must follow a successful Load.
                    ObjectFactory.Configure(container => {
                                                    container.For<IOutputWriter>()
                                          .Use(c => c.GetInstance<IOutputWriter>(session.Configuration.OutputWriterInstanceName));
                    container.For<ILog>()
                      .Use(c => c.GetInstance<ILog>(session.Configuration.LoggerInstanceName));
                                                    });
                    // These unnamed requests get the default, which is the instance whose name
                    // matches the configuration value.
                    var logger = ObjectFactory.GetInstance<ILog>();
                    var writer = ObjectFactory.GetInstance<IOutputWriter>();

                    session.Run(logger, writer);
                }
            }
            catch (TestDoxException ex)
            {
                // Caught before the general handler so its messages carry the "TestDox Error"
                // prefix.
                System.Console.WriteLine("TestDox Error: " + ex.Message);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error: " + ex.Message);
            }
        }
    }
}
