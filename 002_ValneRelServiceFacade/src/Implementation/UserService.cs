using System;
using System.Collections.Generic;
using System.Linq;

using ValneRel.Domain.Entities.People;
using ValneRel.Domain.ValueObjects;
using ValneRel.Common;
using ValneRel.Common.Repositories;
using ValneRel.Common.Contexts;
using ValneRel.Common.Validation;
using ValneRel.ServiceFacade.Contracts;


using System.Diagnostics.Contracts;
 
namespace ValneRel.ServiceFacade.Implementation
{
    /// <summary>
    /// Serviço para manipulação de usuários.
    /// </summary>
    public class UserService : IUserService
    {
        /****************************************************************/
        #region Métodos públicos
        /// <summary>
        /// Cria um novo usuário.
        /// </summary>
        /// <param name="name">Nome do usuário</param>
        /// <param name="phone">Telefone do usuário</param>
        /// <param name="email">Email do usuário</param>
        /// <param name="password">Senha do usuário</param>
        /// <param name="facebook">Página do facebook do usuário</param>
        /// <param name="isAdmin">Define o usuário como administrador do sistema</param>
        /// <param name="isTattooArtist">Se marcada, define o usuário como um tatuador</param>
        public User CreateUser(string name, string phone, string email, string password,
                               string facebook, bool isAdmin, bool isTattooArtist)
        {
            // Name, e-mail and password are required; phone and Facebook may be empty.
            if (string.IsNullOrWhiteSpace(name) || 
                string.IsNullOrWhiteSpace(email)||
                string.IsNullOrWhiteSpace(password))
                throw new InvalidOperationException("Para criar um usuário é necessário que sejam preenchidos " +
                                                    "ao menos os campos Nome, E-mail e Senha.");

            // The isTattooArtist flag only chooses the concrete type here, so the stored user is
            // either a TattooArtist or a plain User.
            User user = isTattooArtist ? new TattooArtist() : new User(); 
            user.Name = name;
            user.Email = email;
            user.Phone = phone;
            user.Password = password;
            user.Facebook = facebook;
            user.IsAdmin = isAdmin;

            // The duplicate check and the insert share one repository, so the check runs against
            // the same store that receives the new row.
            using(Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
            {
                int existingUsers = repository.GetByCriteria(u => u.Email.Equals(user.Email, 
                                                             StringComparison.CurrentCultureIgnoreCase)).Count();
                if(existingUsers > 0)
                    throw new InvalidOperationException("Já existe um usuário cadastrado com esse e-mail. " +
                                                        "Informe um e-mail diferente.");
                
                // The password is encrypted only after the duplicate check passes, just before it
                // is stored. The plain text assigned above is never saved.
                user.Password = Cryptography.Encrypt(user.Password);
                repository.Add(user);
                repository.Save();
            }
            return user;
        }

        /// <summary>
        /// Edita um usuário existente.
        /// </summary>
        /// <param name="userID">Identificador único do usuário.</param>
        /// <param name="name">Nome do usuário</param>
        /// <param name="phone">Telefone do usuário</param>
        /// <param name="email">Email do usuário</param>
        /// <param name="password">Senha do usuário</param>
        /// <param name="facebook">Página do facebook do usuário</param>
        /// <param name="isAdmin">Define o usuário como administrador do sistema</param>
        /// <param name="isTattooArtist">Se marcada, define o usuário como um tatuador</param>
        public User UpdateUser(int userID, string name, string phone, string email, string password,
                               string facebook, bool isAdmin, bool isTattooArtist)
        {
            // The id must be positive and the password non-blank before anything is loaded.
            ValidState.Requires<ArgumentNullException>(userID > 0);
            ValidState.Requires<ArgumentException>(!string.IsNullOrWhiteSpace(password));
          
            // Name and e-mail are checked after the preconditions, so a bad id or a blank password
            // fails first.
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(email))
                throw new InvalidOperationException("É necessário que sejam preenchidos ao menos os campos " +
                                                    "Nome e E-mail.");


            User user;
            using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
            {
                // As on creation, no other user may have this e-mail, whatever its case.
                int existingUsers = repository.GetByCriteria(u => u.Id != userID && u.Email.Equals(email,
                                                             StringComparison.CurrentCultureIgnoreCase)).Count();
                if (existingUsers > 0)
                    throw new InvalidOperationException("Já existe um usuário cadastrado com esse e-mail. " +
                                                        "Informe um e-mail diferente.");

                // GetUser opens its own repository and throws if the id does not exist. This
                // repository checks the e-mail, then edits and saves the returned instance.
                user = GetUser(userID);
                user.Name = name;
                user.Email = email;
                user.Phone = phone;
                // A password is always required on update, and it replaces the stored one each
                // time, even when only other fields change.
                user.Password = password;
                user.Facebook = facebook;
                user.IsAdmin = isAdmin;

                // Encryption happens just before saving. The value passed in is treated as plain
                // text, so an already encrypted value must not be passed.
                user.Password = Cryptography.Encrypt(user.Password);

                repository.Edit(user);
                repository.Save();
            }
            return user;
        }

        /// <summary>
        /// Troca a senha de um usuário existente.
        /// </summary>
        /// <param name="user">A instancia do objeto Usuário corrente.</param>
        public User ChangePassword(User user, Password currentPassword, Password newPassword)
        {
            // A caller with no user, or with a user that has not been saved yet (id 0 or less), is
            // rejected before any password work is done.
            if (user == null || user.Id <= 0)
            {
                throw new InvalidOperationException("O usuário corrente está em um estado inválido. " +
                                                    "Contate o administrador do sistema.");
            }

            // Both passwords must be non-blank. They are checked as strings, so Password must be
            // usable where a string is expected.
            if (string.IsNullOrWhiteSpace(currentPassword) || string.IsNullOrWhiteSpace(newPassword))
            {
                throw new InvalidOperationException
                    ("Para efetuar a troca de senha é obrigatório que sejam preenchidos todos os campos.");
            }

            string encryptedNewPassword = Cryptography.Encrypt(newPassword);
            // The current password is encrypted and compared with the stored encrypted value. This
            // only works if Encrypt returns the same output for the same input.
            string encryptedCurrentPassword = Cryptography.Encrypt(currentPassword);

            // A mismatch throws before any repository is opened, so a wrong current password
            // leaves the stored user unchanged.
            if (user.Password.Match(encryptedCurrentPassword) == false)
            {
                throw new InvalidOperationException("A senha atual informada não bate com a senha do usuário.");
            }

            using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
            {
                // The caller's instance is updated in place and saved, so the caller's user object
                // also holds the new encrypted password afterwards.
                user.Password = encryptedNewPassword;
                repository.Edit(user);
                repository.Save();
            }
            return user;
        }

        /// <summary>
        /// Recupera uma instância de usuário a partir do seu identificador único no banco.
        /// </summary>
        /// <param name="userID">Identificador único de um usuário</param>
        public User GetUser(int userID)
        {
            // Ids start at 1, so zero and negative ids are rejected as preconditions.
            ValidState.Requires<ArgumentNullException>(userID > 0);
            User user = null;

            using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
            {
                user = repository.GetById(userID);
                // This check runs inside the using block. A missing id throws
                // InvalidOperationException instead of returning null.
                ValidState.Requires<InvalidOperationException>
                    (user != null, string.Format("Não foi possível encontrar o usuário de id {0}.", userID));
            }
            return user;
        }

        /// <summary>
        /// Recupera uma instância de usuário a partir do seu e-mail.
        /// </summary>
        /// <param name="userMail">Email de um usuário.</param>
        public User GetUser(string userMail)
        {
            // Unlike the id lookup, this lookup returns null when no user has the e-mail. Case is
            // ignored when matching.
            ValidState.Requires<ArgumentNullException>(!string.IsNullOrWhiteSpace(userMail));
            User user = null;

            using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
            {
                // If several rows differ only by case, the first match is returned.
                user = repository.GetByCriteria(u => u.Email.Equals(userMail, StringComparison.OrdinalIgnoreCase))
                                 .FirstOrDefault();
            }
            return user;
        }

        /// <summary>
        /// Recupera uma instância de um tatuador a partir do seu id no banco
        /// </summary>
        /// <param name="artistID">Identificador único de um tatuador</param>
        public TattooArtist GetTattooArtist(int artistID)
        {
            ValidState.Requires<ArgumentNullException>(artistID > 0);
            TattooArtist artist = null;

            using (Repository<TattooArtist, ApplicationContext> repository = new Repository<TattooArtist, ApplicationContext>())
            {
                artist = repository.GetById(artistID);
                // The lookup is by id on the TattooArtist set. An id that belongs to a plain User
                // is not found here, and the call throws.
                ValidState.Requires<InvalidOperationException>
                    (artist != null, string.Format("Não foi possível encontrar o tatuador de id {0}.", artistID));
            }
            return artist;
        }

        /// <summary>
        /// Retorna todos os usuários do sistema
        /// </summary>
        public List<User> GetUsers()
        {
            List<User> users = new List<User>();

            using (Repository<User, ApplicationContext> repository = new Repository<User, ApplicationContext>())
            {
                // ToList materializes the result before the repository is disposed, so the
                // returned list does not depend on the repository.
                users = repository.GetAll().ToList();
            }
            return users;
        }

        /// <summary>
        /// Retorna todos os tatuadores do sistema
        /// </summary>
        public List<TattooArtist> GetArtists()
        {
            List<TattooArtist> artists = new List<TattooArtist>();

            using (Repository<TattooArtist, ApplicationContext> repository = new Repository<TattooArtist, ApplicationContext>())
            {
                artists = repository.GetAll().ToList();
            }
            return artists;
        }
        #endregion
    }
}
