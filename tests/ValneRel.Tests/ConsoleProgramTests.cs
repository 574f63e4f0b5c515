/*
 * Runs the console sample's steps with Console redirected to strings and checks the printed text.
 * Where the text alone does not show that a change was stored, it then checks the database through
 * a repository.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ConsoleTestApplication;
using ConsoleTestApplication.Tests;
using ValneRel.Common.Contexts;
using ValneRel.Common.Repositories;
using ValneRel.Domain.Entities.People;
using ValneRel.ServiceFacade.Implementation;
using Xunit;

namespace ValneRel.Tests
{
    public class ConsoleProgramTests
    {
        /// <summary>
        /// Swaps Console.Out and Console.In for a string writer and a reader over the given input,
        /// runs the steps and returns all they printed; once the input is used up, each ReadLine
        /// returns null.
        /// </summary>
        private static string Run(Action steps, string input = "")
        {
            TextWriter output = Console.Out;
            TextReader keyboard = Console.In;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            Console.SetIn(new StringReader(input));
            try
            {
                steps();
            }
            finally
            {
                // Restoring in finally puts the real console back even when a step throws, so
                // later output is not sent to this test's writer.
                Console.SetOut(output);
                Console.SetIn(keyboard);
            }
            return printed.ToString();
        }

        [Fact]
        public void UserStepsSeedListAuthenticateAndRename()
        {
            string printed = Run(Program.UserTests);

            Assert.Contains("Nome: Henrique Lopes Neto", printed);
            Assert.Contains("Password: bento", printed);
            Assert.Contains("O usuário Rafael Moura Teixeira foi autenticado com sucesso!", printed);
            Assert.Contains("Não foi possível autenticar o usuário bento@mail.example.", printed);
            Assert.Contains("Novo nome: Bento dos Santos", printed);
            Assert.Contains("Não foi possível encontrar o usuário de ID 666", printed);
            // The step for an unknown id is expected to print the exception's message, here that
            // of an empty sequence.
            Assert.Contains("Mensagem:Sequence contains no elements", printed);

            using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
            {
                // Reading through a new repository shows that the rename was stored, not only
                // printed, and that the user with the other e-mail comes back as an artist.
                User bento = repository.GetByCriteria(u => u.Email == "bento@mail.example").Single();
                Assert.Equal("Bento dos Santos", bento.Name);
                Assert.IsAssignableFrom<TattooArtist>(repository.GetByCriteria(u => u.Email == "estudio@mail.example").Single());
            }
        }

        [Fact]
        public async Task CustomerStepsSeedListAndFindAfterBlankAnswers()
        {
            new CustomerManagementService().CreateCustomer("Sem página", "90000030", null, null);
            // Two blank answers come before the real one, so the prompt is expected three times;
            // the customer created without a page is expected among those listed.
            string printed = Run(Program.CustomerTests, "\n   \nRaf\n");

            Assert.Equal(3, printed.Split("Digite o nome do cliente que procuras:").Length - 1);
            string found = printed.Substring(printed.IndexOf("Cliente encontrado:"));
            Assert.Contains("Nome: Rafael" + Environment.NewLine + "Email: rafael.moura@mail.example" + Environment.NewLine +
                            "Facebook: http://facebook.com/cliente.dois", found);
            Assert.Contains("Nome: Leão", printed);
            Assert.Contains("Facebook: http://facebook.com/cliente.tres", printed);
            Assert.Contains("Nome: Sem página", printed);

            Assert.Null(CustomerTests.FindCustomer("  "));
            // At the end of the input the prompt is not asked again.
            string ended = await Task.Run(() => Run(CustomerTests.FindCustomerInterface, "\n")).WaitAsync(TimeSpan.FromSeconds(10));
            // WaitAsync fails the test after ten seconds if the prompt keeps looping on the ended
            // input instead of returning.
            Assert.DoesNotContain("Cliente encontrado:", ended);
            // A lower-case fragment is expected to find the customer, in line with the
            // case-insensitive collation set in the context.
            Assert.Equal("Bruno", CustomerTests.FindCustomer("brun").Name);
        }
    }
}
