using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SynoNex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SynoNex.Tests
{
    // Runs the game as its start does, with key lines on standard input; an Action among the
    // steps runs between two lines, to set the company's public fields.
    static class Play
    {
        /// <summary>
        /// Runs the game to the end of its input and returns everything it printed.
        /// </summary>
        public static string Run(params object[] steps)
        {
            // Relative paths then resolve against the test output folder, whatever directory the
            // runner started in.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            DHICompany company = DHICompany.Get();
            company.State = DHICompany.States.STATE_MAINMENU;
            company.CurrentMenu = null;
            company.TownHouses = 0;
            company.Turn = 0;

            StringWriter screen = new StringWriter();
            Console.SetOut(screen);
            Console.SetIn(new Script(steps));
            BuilderGame game = new BuilderGame();
            // A fixed seed makes the game's random draws the same on every run.
            BuilderGame.Rand = new Random(7);
            game.Run();
            return screen.ToString();
        }

        // A project of the company's, made once the game has set its parameters.
        public static T Project<T>(string name) where T : DHIProject, new()
        {
            T project = new T { Name = name };
            DHICompany.Get().ProjectList.Add(project);
            return project;
        }

        // The keys that choose a menu's item n, counted from 0.
        public static string Pick(int n)
        {
            // Eight Ups come first so the Downs count from the top row, not from where the cursor
            // was left. Pick(2) is eight Ups, two Downs, then Enter.
            return string.Join("\n", Enumerable.Repeat("Up", 8).Concat(Enumerable.Repeat("Down", n)).Concat(new[] { "Enter" }));
        }

        // The screens printed, in order, each as its lines (sounds left out).
        public static List<string[]> Screens(string output)
        {
            return output.Split(new[] { "==== screen ====" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(line => !line.StartsWith("sound: ")).ToArray()).ToList();
        }

        class Script : TextReader
        {
            readonly Queue<object> steps;

            public Script(object[] steps)
            {
                // A string step may hold many keys split on '\n', as Pick returns them.
                this.steps = new Queue<object>(steps.SelectMany(s => s is string ? ((string)s).Split('\n') : new[] { s }));
            }

            public override string ReadLine()
            {
                while (steps.Count > 0)
                {
                    object step = steps.Dequeue();
                    // An action runs just before the next key is read, then reading goes on.
                    if (step is Action)
                    {
                        ((Action)step)();
                        continue;
                    }
                    return (string)step;
                }
                // Null marks the end of input, as ReadLine gives at the end of a stream.
                return null;
            }
        }
    }
}
