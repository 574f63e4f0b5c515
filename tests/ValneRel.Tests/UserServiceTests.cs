/*
 * Drives UserService through creating, updating, reading and changing the passwords of users, and
 * through the inputs it must refuse. Every test uses a new random email, so its rows can't clash
 * with those of other tests in the shared database, where email uniqueness is checked without
 * regard to case.
 */
using System;
using System.Linq;
using ValneRel.Domain.Entities.People;
using ValneRel.ServiceFacade.Implementation;
using Xunit;

namespace ValneRel.Tests
{
    public class UserServiceTests
    {
        private readonly UserService service = new UserService();

        private static string NewEmail()
        {
            return Guid.NewGuid().ToString("N") + "@mail.example";
        }

        [Fact]
        public void CreateUpdateChangePasswordAndRead()
        {
            string email = NewEmail();
            // The last flag set true makes the user a TattooArtist, which GetTattooArtist below
            // relies on. The stored password differs from the plain text, and a lookup by the
            // email in upper case still finds the user.
            User created = service.CreateUser("Ana Artista", "9001", email, "segredo", "fb/ana", false, true);

            TattooArtist artist = service.GetTattooArtist(created.Id);
            Assert.Equal("Ana Artista", artist.Name);
            Assert.Equal("fb/ana", artist.Facebook);
            Assert.NotEqual("segredo", artist.Password.Value);
            Assert.Equal(created.Id, service.GetUser(email.ToUpperInvariant()).Id);

            // The sixth flag, set true here, is read back as IsAdmin. The new password "outra" is
            // the one ChangePassword must then be given as the current one.
            service.UpdateUser(created.Id, "Ana Souza", "9002", email, "outra", null, true, true);
            User updated = service.GetUser(created.Id);
            Assert.Equal("Ana Souza", updated.Name);
            Assert.Equal("9002", updated.Phone);
            Assert.True(updated.IsAdmin);

            string before = updated.Password.Value;
            service.ChangePassword(updated, "outra", "nova");
            User changed = service.GetUser(created.Id);
            Assert.NotEqual("nova", changed.Password.Value);
            Assert.NotEqual(before, changed.Password.Value);

            Assert.Contains(service.GetUsers(), u => u.Id == created.Id);
            Assert.Contains(service.GetArtists(), a => a.Id == created.Id);
        }

        [Fact]
        public void CreateAndUpdateRefuseMissingFieldsAndAnEmailInAnotherCase()
        {
            string email = NewEmail();
            Assert.Throws<InvalidOperationException>(() => service.CreateUser(" ", null, email, "x", null, false, false));
            Assert.Throws<InvalidOperationException>(() => service.CreateUser("Caio", null, "", "x", null, false, false));
            Assert.Throws<InvalidOperationException>(() => service.CreateUser("Caio", null, email, null, null, false, false));

            User plain = service.CreateUser("Caio", null, email, "x", null, false, false);
            Assert.IsNotAssignableFrom<TattooArtist>(service.GetUser(plain.Id));
            // Creating or updating with the same email in upper case is refused, and only one user
            // ends up holding the address.
            Assert.Throws<InvalidOperationException>(() => service.CreateUser("Caio", null, email.ToUpperInvariant(), "y", null, false, false));
            User other = service.CreateUser("Caia", null, NewEmail(), "x", null, false, false);
            Assert.Throws<InvalidOperationException>(() => service.UpdateUser(other.Id, "Caia", null, email.ToUpperInvariant(), "x", null, false, false));
            Assert.Single(service.GetUsers(), u => u.Email == email);
        }

        [Fact]
        public void ChangePasswordWithAWrongPasswordKeepsTheStoredOne()
        {
            User user = service.CreateUser("Dora", null, NewEmail(), "certa", null, false, false);
            string stored = service.GetUser(user.Id).Password.Value;

            Assert.Throws<InvalidOperationException>(() => service.ChangePassword(service.GetUser(user.Id), "errada", "nova"));
            Assert.Equal(stored, service.GetUser(user.Id).Password.Value);
        }

        [Fact]
        public void LookupsOfMissingOrPlainUsers()
        {
            User plain = service.CreateUser("Edu", null, NewEmail(), "x", null, false, false);

            // Missing users are handled two ways: a lookup by Id throws, while a lookup by email
            // returns null. A plain user is refused by GetTattooArtist and left out of GetArtists.
            Assert.Throws<InvalidOperationException>(() => service.GetUser(int.MaxValue));
            Assert.Null(service.GetUser(NewEmail()));
            Assert.Throws<InvalidOperationException>(() => service.GetTattooArtist(plain.Id));
            Assert.DoesNotContain(service.GetArtists(), a => a.Id == plain.Id);
        }
    }
}
