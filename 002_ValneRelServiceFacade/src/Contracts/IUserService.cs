using System.Collections.Generic;
using ValneRel.Domain.Entities.People;
using ValneRel.Domain.ValueObjects;


namespace ValneRel.ServiceFacade.Contracts
{
    /// <summary>
    /// Serviço para manipulação de usuários.
    /// </summary>
    public interface IUserService
    {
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
        User CreateUser(string name, string phone, string email, string password,
                        string facebook, bool isAdmin, bool isTattooArtist);

        /// <summary>
        /// Edita um usuário.
        /// </summary>
        /// <param name="userID">Identificador único do usuário.</param>
        /// <param name="name">Nome do usuário</param>
        /// <param name="phone">Telefone do usuário</param>
        /// <param name="email">Email do usuário</param>
        /// <param name="password">Senha do usuário</param>
        /// <param name="facebook">Página do facebook do usuário</param>
        /// <param name="isAdmin">Define o usuário como administrador do sistema</param>
        /// <param name="isTattooArtist">Se marcada, define o usuário como um tatuador</param>
        User UpdateUser(int userID, string name, string phone, string email, string password,
                        string facebook, bool isAdmin, bool isTattooArtist);

        /// <summary>
        /// Troca a senha do usuário.
        /// </summary>
        /// <param name="user">A instancia do objeto Usuário corrente.</param>
        /// <param name="currentPassword">Senha atual do usuário</param>
        /// <param name="newPassword">Nova senha</param>
        User ChangePassword(User user, Password currentPassword, Password newPassword);

        /// <summary>
        /// Recupera uma instância de um usuário a partir do seu identificador único no banco.
        /// </summary>
        /// <param name="userID">Identificador único do usuário.</param>
        User GetUser(int userID);

        /// <summary>
        /// Recupera uma instância de usuário a partir do seu e-mail.
        /// </summary>
        /// <param name="userMail">Email de um usuário.</param>
        User GetUser(string userMail);

        /// <summary>
        /// Recupera uma instância de um tatuador a partir do seu id no banco
        /// </summary>
        /// <param name="artistID">Identificador único de um tatuador</param>
        TattooArtist GetTattooArtist(int artistID);

        /// <summary>
        /// Retorna todos os usuários do sistema
        /// </summary>
        List<User> GetUsers();

        /// <summary>
        /// Retorna todos os tatuadores do sistema
        /// </summary>
        List<TattooArtist> GetArtists();

    }
}
