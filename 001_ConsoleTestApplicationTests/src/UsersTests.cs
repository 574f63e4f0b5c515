/*
 * Exercises the user repository through console output. It seeds three users, one of them an admin
 * TattooArtist, lists all users, checks passwords for two of them, renames one and reads it back,
 * and probes lookups that find nothing. Each method prints a banner with its own name via
 * reflection and opens a fresh repository, disposing it through using or finally. Authenticate and
 * UpdateUser use First, so they throw unless CreateUsers stored the matching rows. Only the two
 * not-found probes catch exceptions, which WriteExceptionDetails prints down the whole
 * inner-exception chain.
 */
using ValneRel.Common.Contexts;
using ValneRel.Common.Repositories;
using ValneRel.Domain.Entities.People;
using ValneRel.Domain.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace ConsoleTestApplication.Tests
{
    public static class UsersTests
    {
        public static void CreateUsers()
        {
            // MethodBase.GetCurrentMethod().Name yields "CreateUsers" here, so the banner always
            // names the running method.
            Console.WriteLine("{0}{0}====Iniciando teste {1}===={0}{0}", Environment.NewLine, MethodBase.GetCurrentMethod().Name);

            User testUserMartin = new User()
            {
                Name = "Rafael Moura Teixeira",
                Email = "rafael.moura@mail.example",
                Password = "rafael",
                Phone = "90000001",
            };

            User testUserMineiro = new User()
            {
                Name = "Bento",
                Email = "bento@mail.example",
                Password = "bento",
                Phone = "90000002",
            };

            // Built as a TattooArtist but held as a User, so it is added through the same User
            // repository as the plain users.
            User testUserAdmin = new TattooArtist
            {
                Name = "Henrique Lopes Neto",
                Email = "estudio@mail.example",
                Password = "estudio",
                Phone = "90000003",
                IsAdmin = true,
                Facebook = "www.facebook.com/exemploestudio",
            };

            List<User> testUsers = new List<User> { testUserMineiro, testUserMartin, testUserAdmin };

            using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
            {
                foreach (User user in testUsers)
                {
                    repository.Add(user);
                }

                // A single Save commits all three adds.
                repository.Save();
            }
        }

        public static void UpdateUser()
        {
            Console.WriteLine("{0}{0}====Iniciando teste {1}===={0}{0}", Environment.NewLine, MethodBase.GetCurrentMethod().Name);

            Repository<User, ApplicationContext> repository;
            User userMineiro;

            // The check further down uses a second repository, created after this one is disposed,
            // so it does not reuse the entity object loaded here.
            repository = new Repository<User, ApplicationContext>();
            try
            {
                // First throws if no name contains "bent"; the exception is not caught, but the
                // finally still disposes the repository.
                userMineiro = repository.GetByCriteria(u => u.Name.Contains("bent")).First();
                userMineiro.Name = "Bento dos Santos";
                repository.Save();
            }
            finally
            {
                repository.Dispose();
            }

            repository = new Repository<User, ApplicationContext>();
            try
            {
                // FirstOrDefault returns null instead of throwing, so a rename that did not
                // persist reaches the error message.
                userMineiro = repository.GetByCriteria(u => u.Name.Equals("Bento dos Santos")).FirstOrDefault();

                if (userMineiro == null)
                    Console.WriteLine("Ocorreu um erro ao alterar o nome do usuário.");
                else
                    Console.WriteLine("Nome de usuário alterado com sucesso. Novo nome: {0}", userMineiro.Name);
            }
            finally
            {
                repository.Dispose();
            }

        }

        public static void TryGetInexistentUserByID()
        {
            Console.WriteLine("{0}{0}====Iniciando teste {1}===={0}{0}", Environment.NewLine, MethodBase.GetCurrentMethod().Name);

            try
            {
                using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
                {
                    // An unknown ID can come back as null, which prints the not-found message, or
                    // raise an exception, which the catch reports.
                    User user = repository.GetById(666);
                    if (user == null)
                        Console.WriteLine("Não foi possível encontrar o usuário de ID 666 no banco de dados.");
                }
            }
            catch (Exception ex)
            {
                WriteExceptionDetails(ex);
            }
        }

        public static void TryGetInexistentUserByCriteria()
        {
            Console.WriteLine("{0}{0}====Iniciando teste {1}===={0}{0}", Environment.NewLine, MethodBase.GetCurrentMethod().Name);

            try
            {
                using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
                {
                    // First throws InvalidOperationException when no user has this exact name, and
                    // the catch below prints it.
                    User user = repository.GetByCriteria(u => u.Name.Equals("José da Silva")).First();
                }
            }
            catch (Exception ex)
            {
                WriteExceptionDetails(ex);
            }
        }

        public static void Authenticate()
        {
            Console.WriteLine("{0}{0}====Iniciando teste {1}===={0}{0}", Environment.NewLine, MethodBase.GetCurrentMethod().Name);
            // In both templates {0} is the newline and {1} is the user's name or email, matching
            // the arguments passed below.
            string authMessage = "O usuário {1} foi autenticado com sucesso!{0}{0}";
            string authFailMessage = "Não foi possível autenticar o usuário {1}.{0}Usuário ou senha inválidos.{0}{0}";

            // mineiro is given "bento__" while CreateUsers stored "bento", so the two attempts
            // pair a matching password with a non-matching one.
            var testes = new
            {
                martin = new User { Email = "rafael.moura@mail.example", Password = "rafael" },
                mineiro = new User { Email = "bento@mail.example", Password = "bento__" },
            };

            Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>();
            try
            {
                // Users are found by email alone and the password is checked afterwards; First
                // throws if that email was never stored.
                var authMartin = repository.GetByCriteria(user => user.Email.Equals(testes.martin.Email)).First();

                if (authMartin.Password.Match(testes.martin.Password))
                    Console.WriteLine(authMessage, Environment.NewLine, authMartin.Name);
                else
                    Console.WriteLine(authFailMessage, Environment.NewLine, testes.martin.Email);

                var authMineiro = repository.GetByCriteria(user => user.Email.Equals(testes.mineiro.Email)).First();

                if (authMineiro.Password.Match(testes.mineiro.Password))
                    Console.WriteLine(authMessage, Environment.NewLine, authMineiro.Name);
                else
                    Console.WriteLine(authFailMessage, Environment.NewLine, testes.mineiro.Email);
            }
            finally
            {
                // The finally disposes the repository even when one of the First lookups throws.
                repository.Dispose();
            }
        }

        public static void ListAllUsers()
        {
            Console.WriteLine("{0}{0}====Iniciando teste {1}===={0}{0}", Environment.NewLine, MethodBase.GetCurrentMethod().Name);

            using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
            {
                List<User> users = repository.GetAll().ToList();

                foreach (User user in users)
                {
                    WriteUserInfo(user);
                }
            }
        }

        public static void WriteUserInfo(User user)
        {
            // A null user is skipped without printing anything.
            if (user != null)
            {
                Console.WriteLine("Nome: {1}{0}Email: {2}{0}Password: {3}{0}Phone: {4}{0}IsAdmin: {5}{0}Facebook: {6}{0}{0}",
                                                Environment.NewLine,
                                                user.Name,
                                                user.Email,
                                                user.Password,
                                                user.Phone,
                                                user.IsAdmin,
                                                user.Facebook);
            }
        }

        public static void WriteExceptionDetails(Exception ex)
        {
            // Walks the InnerException chain, printing each level in turn, so a wrapped error
            // shows its innermost cause last; a null argument prints nothing.
            while (ex != null)
            {
                Console.WriteLine("ERRO!{0}{0}Mensagem:{1}{0}{0}Stack trace:{2}{0}{0}{0}",
                                            Environment.NewLine,
                                            ex.Message,
                                            ex.StackTrace);

                ex = ex.InnerException;
            }
        }
    }
}
