using System;
using System.Collections.Generic;
using ValneRel.Domain;
using ValneRel.Domain.Aggregate;
using ValneRel.Domain.Entities;

namespace ValneRel.ServiceFacade.Contracts
{
    /// <summary>
    /// Interface de serviço para agendamento e gerencimento de consultas e sessões.
    /// </summary>
    public interface IApointmentService
    {
        /// <summary>
        /// Modifica um Apontamento.
        /// </summary>
        /// <param name="apointmentID">Id único do apontamento.</param>
        /// <param name="title">Título do agendamento</param>
        /// <param name="description">Descrição</param>
        /// <param name="customerID">Id do cliente</param>
        /// <param name="artistID">Id do tatuador</param>
        /// <param name="date">Data do agendamento</param>
        /// <param name="returnDate">Data prevista para retorno do cliente.</param>
        Apointment UpdateApointment(int apointmentID, string title, string description, int customerID,
                                    int artistID, DateTime date, DateTime? returnDate);

        /// <summary>
        /// Edita uma tatuagem.
        /// </summary>
        /// <param name="tattooID">Id único do tattoo.</param>
        /// <param name="title">Título do agendamento</param>
        /// <param name="description">Descrição</param>
        /// <param name="customerID">Id do cliente</param>
        /// <param name="artistID">Id do tatuador</param>
        /// <param name="date">Data do agendamento</param>
        /// <param name="size">Tamanho da tatuagem</param>
        /// <param name="style">Estilo da tatuagem</param>
        /// <param name="colors">Cores da tatuagem</param>
        TattooApointment UpdateTattooApointment(int tattooID, string title, string description,
                                                int customerID, int artistID, DateTime date,
                                                TattooSize size, TattooStyle style, TattooColors colors);

        /// <summary>
        /// Agendamento de uma nova consulta de visita inicial.
        /// </summary>
        /// <param name="title">Título do agendamento</param>
        /// <param name="description">Descrição</param>
        /// <param name="customerID">Id do cliente</param>
        /// <param name="artistID">Id do tatuador</param>
        /// <param name="date">Data do agendamento</param>
        /// <param name="returnDate">Data prevista para retorno do cliente.</param>
        Apointment ScheduleVisit(string title, string description, int customerID,
                                 int artistID, DateTime date, DateTime? returnDate);

        /// <summary>
        /// Agendamento de uma nova tatuagem.
        /// </summary>
        /// <param name="title">Título do agendamento</param>
        /// <param name="description">Descrição</param>
        /// <param name="customerID">Id do cliente</param>
        /// <param name="artistID">Id do tatuador</param>
        /// <param name="date">Data do agendamento</param>
        /// <param name="size">Tamanho da tatuagem</param>
        /// <param name="style">Estilo da tatuagem</param>
        /// <param name="colors">Cores da tatuagem</param>
        TattooApointment ScheduleTattoo(string title, string description,
                                        int customerID, int artistID,
                                        DateTime date, TattooSize size, TattooStyle style,
                                        TattooColors colors);

        /// <summary>
        /// Método que evolui apontamento de visita para tatuagem.
        /// </summary>
        /// <param name="apointmentID">Id único do Apontamento</param>
        TattooApointment ConvertVisitToTattoo(int apointmentID);

        /// <summary>
        /// Método que agenda uma nova sessão itinerative de tatuagem.
        /// </summary>
        /// <param name="tattooApointmentID">Id único da tatuagem do tipo TattooAppointment</param>
        /// <param name="date">Data da próxima sessão</param>
        TattooApointment ScheduleTattooSession(int tattooApointmentID, DateTime date);
        
        /// <summary>
        /// Método que calcula o valor médio de uma tatuagem
        /// </summary>
        /// <param name="tattooApointmentID">Id único do tatuagem do tipo TattooApointment</param>
        /// <returns>Decimal</returns>
        decimal CalculateAverageTattooPrice(int tattooApointmentID);

        /// <summary>
        /// Método que calcula o valor médio de uma tatuagem.
        /// </summary>
        /// <param name="tattooColors">Quantidade de cores da tatuagem.</param>
        /// <param name="tattooSize">Tamanho da tatuagem.</param>
        /// <param name="tattooSessions">Quantidade de sessões</param>
        /// <returns>Decimal</returns>
        decimal CalculateAverageTattooPrice(TattooColors tattooColors, TattooSize tattooSize, int tattooSessions);

        /// <summary>
        /// Adiciona uma imagem aos apontamentos.
        /// </summary>
        /// <param name="apointment">Apontamento para adicionar imagem</param>
        /// <param name="picture">Imagem para adicionar.</param>
        void UploadPicture(Apointment apointment, byte[] picture);

        /// <summary>
        /// Método que adiciona várias imagems em um apontamento.
        /// </summary>
        /// <param name="appointment">Apontamento</param>
        /// <param name="pictures">Imagens para adicionar</param>
        void UploadPictures(Apointment appointment, List<byte[]> pictures);
        
        /// <summary>
        /// Método que remove todas as imagens de um apontamento.
        /// </summary>
        /// <param name="appointment">Apontamento</param>
        void DeleteAllPictures(Apointment appointment);

        /// <summary>
        /// Método que remove uma imagem de um apontamento a partir do objeto Picture.
        /// </summary>
        /// <param name="apointment">Apontamento</param>
        /// <param name="picture">Foto a ser removida</param>
        void DeletePicture(Apointment apointment, Picture picture);

        /// <summary>
        /// Método que remove uma imagem de um apontamento a partir do Id único da imagem.
        /// </summary>
        /// <param name="appointment">Apontamento</param>
        /// <param name="photoId">Identificador único da imagem.</param>
        void DeletePicture(Apointment appointment, int photoId);
        
        /// <summary>
        /// Recupera uma instância de um Apontamento a partir do Id único.
        /// </summary>
        /// <param name="apointmentID">ID do apontamento</param>
        Apointment GetApointment(int apointmentID);

        /// <summary>
        /// Recupera uma instância de um TattooApointment a partir do Id único.
        /// </summary>
        /// <param name="tattooApointmentID">ID da tatuagem</param>
        TattooApointment GetTattooApointment(int tattooApointmentID);

        /// <summary>
        /// Recupera todos os Apontamentos.
        /// </summary>
        List<Apointment> GetAllApointments();

        /// <summary>
        /// Recupera todos os TattooApointments.
        /// </summary>
        List<TattooApointment> GetAllTattooApointments();
    }
}
