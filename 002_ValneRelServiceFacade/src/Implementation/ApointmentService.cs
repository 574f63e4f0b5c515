/*
 * Schedules, updates, converts and prices studio appointments, where a plain visit (Apointment)
 * can be turned into a tattoo appointment (TattooApointment) that carries size, style, colours and
 * sessions. Each public method opens its own short-lived repository or ApplicationContext in a
 * using block, loads or builds the entity, and saves before returning, so no context is shared
 * between calls. Customers and artists are fetched through CustomerManagementService and
 * UserService, except in ScheduleTattoo, which reads them straight from the context. Tattoo
 * scheduling and tattoo updates reject a tattoo when the same artist already has a session in the
 * same day and hour. The price estimate multiplies a size-and-session base price by a colour
 * modifier, with a floor of 50.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValneRel.Domain.Aggregate;
using ValneRel.Common.Repositories;
using System.Linq.Expressions;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Entities.People;
using ValneRel.ServiceFacade.Contracts;
using ValneRel.Common.Validation;
using ValneRel.Common.Contexts;

namespace ValneRel.ServiceFacade.Implementation
{
    /// <summary>
    /// The class has no fields, so an instance keeps no state between calls and every method works
    /// only from its arguments and the database.
    /// </summary>
    public class ApointmentService : IApointmentService
    {
        # region Basico

        /// <summary>
        /// Builds a visit from the arguments, loading the customer and artist through their
        /// services before the repository is opened, then adds and saves it. ReturnDate may be
        /// null, and no conflict check is made for visits.
        /// </summary>
        public Apointment ScheduleVisit(string title, string description, int customerID, 
            int artistID, DateTime date, DateTime? returnDate)
        {
            CustomerManagementService customerService = new CustomerManagementService();
            UserService userService = new UserService();
            Apointment apointment = new Apointment();
            apointment.Title = title;
            apointment.Description = description;
            apointment.Customer = customerService.GetCustomer(customerID);
            apointment.Artist = userService.GetTattooArtist(artistID);
            apointment.Date = date;
            apointment.ReturnDate = returnDate;

            using (Repository<Apointment, ApplicationContext> apointmentRepository = new Repository<Apointment, ApplicationContext>())
            {
                apointmentRepository.Add(apointment);
                apointmentRepository.Save();
            }

            return apointment;
        }

        /// <summary>
        /// Builds and stores a tattoo like ScheduleTattoo, but runs the clash check inside the same
        /// repository in two steps: first all tattoos of the artist, then those with a session on
        /// the same day and hour. The exception message reads apointment.Artist.Name, so the artist
        /// lookup has to return an artist.
        /// </summary>
        public TattooApointment OLD_______ScheduleTattoo(string title, string description, int customerID, 
            int artistID, DateTime date, TattooSize size, TattooStyle style, TattooColors colors)
        {
            TattooApointment apointment = new TattooApointment(date);

            using (Repository<TattooApointment, ApplicationContext> repository = new Repository<TattooApointment, ApplicationContext>())
            {
                CustomerManagementService customerService = new CustomerManagementService();
                UserService userService = new UserService();

                apointment.Title = title;
                apointment.Description = description;
                apointment.Customer = customerService.GetCustomer(customerID);
                apointment.Artist = userService.GetTattooArtist(artistID);
                apointment.Date = date;
                apointment.Size = size;
                apointment.Style = style;
                apointment.Colors = colors;

                IQueryable<TattooApointment> tattoos = repository.GetByCriteria(tat => tat.Artist.Id.Equals(artistID));

                // When the artist has no tattoos yet, the session query is skipped and the
                // appointment is stored directly.
                if (tattoos.Count() > 0)
                {
                    // Only the date part and the hour are compared, so an existing session at
                    // 14:30 clashes with a request for 14:05 on the same day.
                    IQueryable<TattooApointment> apointmentsOnSpecifDate = tattoos.Where(tat => tat.Sessions.Any(s => s.Date.Date == date.Date && s.Date.Hour == date.Hour));

                    if (apointmentsOnSpecifDate.Count() > 0)
                        throw new InvalidOperationException(string.Format("Já existe um atendimento marcado neste horário " +
                        "com o profissional {0}",
                        apointment.Artist.Name));
                }

                repository.Add(apointment);
                repository.Save();
            }

            return apointment;
        }

        /*
         *NOVO SCHEDULETATTOO
         */
        public TattooApointment ScheduleTattoo(string title, string description, int customerID,
            int artistID, DateTime date, TattooSize size, TattooStyle style, TattooColors colors)
        {
            // The clash check runs in its own repository before the entity is built, so a conflict
            // throws before anything is added.
            if (HasConflictingApointment(date, artistID))
                throw new InvalidOperationException("Já existe um atendimento marcado neste horário com o profissional selecionado.");

            TattooApointment apointment = new TattooApointment(date);

            using (ApplicationContext context = new ApplicationContext())
            {
                apointment.Title = title;
                apointment.Description = description;                
                // First throws InvalidOperationException when no customer has this id.
                apointment.Customer = context.Customers.Where(c => c.Id.Equals(customerID)).First();
                // The as cast yields null when the user with this id is not a TattooArtist, so
                // Artist is then left null instead of causing an exception.
                apointment.Artist = context.Users.Where(c => c.Id.Equals(artistID)).First() as TattooArtist;
                apointment.Date = date;
                apointment.Size = size;
                apointment.Style = style;
                apointment.Colors = colors;

                // The tattoo is added through the Apointments set, next to visits;
                // GetAllApointments tells the two kinds apart with a type test.
                context.Apointments.Add(apointment);
                context.SaveChanges();
            }

            return apointment;            
        }

        /// <summary>
        /// Returns true when any tattoo of the artist has a session in the same calendar day and
        /// hour as date. Example: an existing session at 10:45 blocks a request at 10:00 on that
        /// day but not one at 11:00.
        /// </summary>
        private bool HasConflictingApointment(DateTime date, int artistID)
        {
            // A clash means a tattoo of the same artist with a session on the same day and hour.
            using (Repository<TattooApointment, ApplicationContext> repository = new Repository<TattooApointment, ApplicationContext>())
            {
                // Any stops at the first match instead of counting all clashing tattoos.
                return repository.GetByCriteria(tat => tat.Artist.Id == artistID
                    && tat.Sessions.Any(session => session.Date.Date == date.Date && session.Date.Hour == date.Hour)).Any();
            }
        }

        /// <summary>
        /// GetApointment throws for a non-positive or unknown id. Title, date, description,
        /// customer and artist are copied to a new tattoo, which is saved; then RemoveVisit moves
        /// the pictures and deletes the visit. Size, style and colours keep whatever
        /// TattooApointment starts with.
        /// </summary>
        public TattooApointment ConvertVisitToTattoo(int apointmentID)
        {
            TattooApointment tattoo;

            // Convertendo o Apointment para TattooApointment.
            using (Repository<TattooApointment, ApplicationContext> repository = new Repository<TattooApointment, ApplicationContext>())
            {
                Apointment apointment = GetApointment(apointmentID);
                tattoo = new TattooApointment(apointment.Date);
                // The visit's Id is copied, but the database gives the tattoo a new one; the visit
                // itself is removed once the tattoo is stored.
                tattoo.Id = apointment.Id;
                tattoo.Title = apointment.Title;
                tattoo.Date = apointment.Date;
                tattoo.Description = apointment.Description;
                tattoo.Customer = apointment.Customer;
                tattoo.Artist = apointment.Artist;

                repository.Add(tattoo);
                repository.Save();
            }

            // Must come after the Save above, because RemoveVisit loads the tattoo by tattoo.Id to
            // move the visit's pictures onto it.
            RemoveVisit(apointmentID, tattoo.Id);
            return tattoo;
        }

        /// <summary>
        /// The visit entity is used as passed; a null visit throws NullReferenceException at the
        /// first read of apointment.Date.
        /// </summary>
        public TattooApointment ConvertVisitToTattoo(Apointment apointment, TattooColors colors, TattooSize size, TattooStyle style)
        {
            TattooApointment tattoo = new TattooApointment(apointment.Date);
            // The Id is copied from the visit, as in the overload that takes an id, and the visit
            // is removed in the same way. Colour, size and style come from the caller instead of
            // staying at defaults.
            tattoo.Id = apointment.Id;
            tattoo.Title = apointment.Title;
            tattoo.Description = apointment.Description;
            tattoo.Customer = apointment.Customer;
            tattoo.Artist = apointment.Artist;
            tattoo.Colors = colors;
            tattoo.Size = size;
            tattoo.Style = style;
  
            // Convertendo o Apointment para TattooApointment.
            using (Repository<TattooApointment, ApplicationContext> repository = new Repository<TattooApointment, ApplicationContext>())
            {
                repository.Add(tattoo);
                repository.Save();
            }

            // The visit id comes from the passed entity, and RemoveVisit loads that visit again in
            // its own repository.
            RemoveVisit(apointment.Id, tattoo.Id);
            return tattoo;
        }

        /// <summary>
        /// Moves the pictures of a visit that became a tattoo to the tattoo, then deletes the visit.
        /// </summary>
        private void RemoveVisit(int apointmentID, int tattooID)
        {
            // Both the visit and the tattoo are loaded through the one Apointment repository,
            // which works because a TattooApointment is an Apointment. The picture move and the
            // delete are then saved together by a single Save.
            using (Repository<Apointment, ApplicationContext> repository = new Repository<Apointment, ApplicationContext>())
            {
                Apointment visit = repository.GetById(apointmentID);
                repository.GetById(tattooID).Pictures.AddRange(visit.Pictures);
                // Clearing the visit's list after copying means the pictures are listed only under
                // the tattoo when the visit is deleted.
                visit.Pictures.Clear();
                repository.Delete(visit);
                repository.Save();
            }
        }

        /// <summary>
        /// GetTattooApointment loads the tattoo through its own repository; AddSession adds the
        /// session, and Edit attaches the tattoo to this repository before saving. No clash check
        /// is done here, unlike in ScheduleTattoo.
        /// </summary>
        public TattooApointment ScheduleTattooSession(int tattooApointmentID, DateTime date)
        {
            TattooApointment tattoo;

            using (Repository<TattooApointment, ApplicationContext> repository = new Repository<TattooApointment, ApplicationContext>())
            {
                tattoo = GetTattooApointment(tattooApointmentID);
                tattoo.AddSession(date);

                repository.Edit(tattoo);
                repository.Save();
            }

            return tattoo;
        }

        /// <summary>
        /// The session count is the number already stored. A tattoo with no sessions is priced at
        /// its size's minimum session count, since the overload raises low counts to a floor.
        /// </summary>
        public decimal CalculateAverageTattooPrice(int tattooApointmentID)
        {
            TattooApointment tattoo = GetTattooApointment(tattooApointmentID);

            TattooColors colors = tattoo.Colors;
            TattooSize size = tattoo.Size;
            int sessions = tattoo.Sessions.Count;

            return CalculateAverageTattooPrice(colors, size, sessions);
        }

        /// <summary>
        /// The result is the base price from size and sessions times the colour modifier, never
        /// less than 50. Example: Colored, size P, 1 session: sessions are raised to 2, base 2 ×
        /// 150 = 300, times 3 gives 900.
        /// </summary>
        public decimal CalculateAverageTattooPrice(TattooColors tattooColors, TattooSize tattooSize, int tattooSessions)
        {
            int minimumPrice = 50;
            int numberOfSessions;
            decimal basePrice = 0m;
            decimal modifier = 0m;
            decimal finalPrice = 0m;

            #region Preços Bases
            // A colour not listed leaves the modifier at 0. The product is then 0, and the method
            // returns the minimum of 50.
            switch (tattooColors)
            {
                case TattooColors.Black:
                    {
                        modifier = 2.2m;
                        break;
                    }
                case TattooColors.BlackShading:
                    {
                        modifier = 2.4m;
                        break;
                    }
                case TattooColors.ColorWashing:
                    {
                        modifier = 2.8m;
                        break;
                    }
                case TattooColors.Colored:
                    {
                        modifier = 3m;
                        break;
                    }
                default: break;
            }
            #endregion

            #region Preços Baseado no Tamanho e nas Sessões 
            // Most sizes raise the session count to a floor and charge a rate per session. ACM is
            // a flat 35, and PP is a flat 180 plus 50 for more than one session. A size not listed
            // leaves the base at 0, which ends at the minimum of 50.
            switch (tattooSize)
            {
                #region Tamanho ASmall
                case TattooSize.ACM:
                    {
                        // Example: ACM in Black gives 35 × 2.2 = 77, which is above the minimum,
                        // so 77 is returned.
                        basePrice = 35m;
                        break;
                    }
                #endregion

                #region Tamanho Small
                case TattooSize.PP:
                    {
                        basePrice = 180m;

                        // Example: PP with 3 sessions in Black gives (180 + 50) × 2.2 = 506.
                        if (tattooSessions > 1)
                            basePrice += 50m;

                        break;
                    }
                #endregion

                #region Tamanho Medium
                case TattooSize.P:
                case TattooSize.PM:
                    {
                        // P and PM are charged for at least 2 sessions at 150 each; 3 sessions
                        // give 450 before the colour modifier.
                        numberOfSessions = tattooSessions < 2 ? 2 : tattooSessions;
                        basePrice = numberOfSessions * 150;
                        break;
                    }
                #endregion

                #region Tamanho Large
                case TattooSize.PG:
                case TattooSize.M:
                    {
                        // PG and M are charged for at least 4 sessions at 150 each, so 1 session
                        // still gives a base of 600.
                        numberOfSessions = tattooSessions < 4 ? 4 : tattooSessions;
                        basePrice = numberOfSessions * 150;
                        break;
                    }
                #endregion

                #region Tamanho XL
                case TattooSize.G:
                    {
                        // Example: G with 5 sessions is raised to 8, so 8 × 145 = 1160; with
                        // ColorWashing that gives 1160 × 2.8 = 3248.
                        numberOfSessions = tattooSessions < 8 ? 8 : tattooSessions;
                        basePrice = numberOfSessions * 145;
                        break;
                    }
                #endregion

                #region Tamanho Backpiece9x16 25 First Session
                case TattooSize.BackPieceQuadrupleSize_8x9_20CM_First:
                    {
                        // The two First back-piece sizes have a floor of 3 sessions and cost 100
                        // or 105 per session. The sizes without First have floors of 6 and 5 and
                        // cost 115 and 120.
                        numberOfSessions = tattooSessions < 3 ? 3 : tattooSessions;
                        basePrice = numberOfSessions * 100;
                        break;
                    }
                #endregion

                #region Tamanho Backpiece8x14 20 First Session
                case TattooSize.BackPieceQuadrupleSize_6x7_20CM_First:
                    {
                        numberOfSessions = tattooSessions < 3 ? 3 : tattooSessions;
                        basePrice = numberOfSessions * 105;
                        break;
                    }
                #endregion

                #region Tamanho Backpiece9x16 25 Session
                case TattooSize.BackPieceQuadrupleSize_8x9_20CM:
                    {
                        numberOfSessions = tattooSessions < 6 ? 6 : tattooSessions;
                        basePrice = numberOfSessions * 115;
                        break;
                    }
                #endregion

                #region Tamanho Backpiece8x14 20 Session
                case TattooSize.BackPieceQuadrupleSize_6x7_20CM:
                    {
                        numberOfSessions = tattooSessions < 5 ? 5 : tattooSessions;
                        basePrice = numberOfSessions * 120;
                        break;
                    }

                #endregion

                #region Tamanho Fullback diferenciado
                case TattooSize.BackCorpse:
                    {
                        // BackCorpse and FullBack both cost 210 per session but differ in their
                        // floors. Example: FullBack with 10 sessions is raised to 25, giving 5250
                        // before the modifier.
                        numberOfSessions = tattooSessions < 20 ? 20 : tattooSessions;
                        basePrice = numberOfSessions * 210;
                        break;
                    }
                #endregion

                #region Tamanho Fullback mais cheio
                case TattooSize.FullBack:
                    {
                        numberOfSessions = tattooSessions < 25 ? 25 : tattooSessions;
                        basePrice = numberOfSessions * 210;
                        break;
                    }
                   #endregion

                 default: break;
            }
            #endregion            

            // Decimal product with no rounding; every modifier has at most one decimal place.
            finalPrice = basePrice * modifier;

            // The int minimum is compared with the decimal price through implicit conversion and
            // is returned as the decimal 50.
            if (finalPrice < minimumPrice)
                return minimumPrice;           

            return finalPrice;
        }

        #endregion

        #region Pictures
        
        /// <summary>
        /// The bytes are wrapped in a new Picture and added to the appointment object the caller
        /// passed in. That object is then attached to a new repository as edited and saved.
        /// </summary>
        public void UploadPicture(Apointment apointment, byte[] picture)
        {
            Picture p = new Picture();
            p.Content = picture;

            apointment.AddPicture(p);

            using (Repository<Apointment, ApplicationContext> apointmentRepository = new Repository<Apointment, ApplicationContext>())
            {
                apointmentRepository.Edit(apointment);
                apointmentRepository.Save();
            }
        }

        /// <summary>
        /// All pictures are added first and saved with a single Save. An empty list still marks the
        /// appointment as edited and saves it.
        /// </summary>
        public void UploadPictures(Apointment apointment, List<byte[]> pictures)
        {
            foreach (byte[] image in pictures)
            {
                apointment.AddPicture(new Picture {Content = image});
            }

            using (Repository<Apointment, ApplicationContext> apointmentRepository = new Repository<Apointment, ApplicationContext>())
            {
                apointmentRepository.Edit(apointment);
                apointmentRepository.Save();
            }
        }

        /// <summary>
        /// The pictures are deleted and saved in their own repository first. The collection is
        /// cleared only afterwards, because the foreach reads apointment.Pictures and would see
        /// nothing if it were cleared first.
        /// </summary>
        public void DeleteAllPictures(Apointment apointment)
        {
            using (Repository<Apointment, ApplicationContext> apointmentRepository = new Repository<Apointment, ApplicationContext>())
            {
                using (Repository<Picture, ApplicationContext> pictureRepository = new Repository<Picture, ApplicationContext>())
                {
                    foreach (Picture picture in apointment.Pictures)
                    {
                        pictureRepository.Delete(picture);
                    }

                    pictureRepository.Save();
                }

                apointment.Pictures.Clear();
                apointmentRepository.Edit(apointment);
                apointmentRepository.Save();
            }
        }

        /// <summary>
        /// The picture is removed from the in-memory collection first, then deleted and saved in
        /// one repository; the appointment is saved in a second one. The two saves happen in
        /// separate repositories.
        /// </summary>
        public void DeletePicture(Apointment apointment, Picture picture)
        {
            apointment.Pictures.Remove(picture);
            
            using (Repository<Picture, ApplicationContext> repository = new Repository<Picture, ApplicationContext>())
            {
                repository.Delete(picture);
                repository.Save();
            }

            using (Repository<Apointment, ApplicationContext> appointmentRepository = new Repository<Apointment, ApplicationContext>())
            {
                appointmentRepository.Edit(apointment);
                appointmentRepository.Save();
            }
        }

        /// <summary>
        /// Only photoId is used: the picture is loaded by id in its own repository and deleted. The
        /// appointment's in-memory Pictures list is not changed.
        /// </summary>
        public void DeletePicture(Apointment appointment, int photoId)
        {
            using (Repository<Picture, ApplicationContext> repository = new Repository<Picture, ApplicationContext>())
            {
                Picture picToDelete = repository.GetById(photoId);
                repository.Delete(picToDelete);
                repository.Save();
            }
        }

        #endregion

        #region Update

        public Apointment UpdateApointment(int apointmentID, string title, string description,
            int customerID, int artistID, DateTime date, DateTime? returnDate)
        {
            // The id must be positive; GetApointment then checks that it exists.
            ValidState.Requires<ArgumentNullException>(apointmentID > 0);

            Apointment apointment;
            CustomerManagementService customerService = new CustomerManagementService();
            UserService userService = new UserService();           

            // GetApointment loads the visit through its own repository; Edit attaches it here,
            // where all fields are overwritten and saved. No conflict check is made.
            using (Repository<Apointment, ApplicationContext> repository = new Repository<Apointment, ApplicationContext>())
            {
                apointment = GetApointment(apointmentID);
                apointment.Title = title;
                apointment.Description = description;
                apointment.Customer = customerService.GetCustomer(customerID);
                apointment.Artist = userService.GetTattooArtist(artistID);
                apointment.Date = date;
                apointment.ReturnDate = returnDate;

                repository.Edit(apointment);
                repository.Save();
            }

            return apointment;
        }

        public TattooApointment UpdateTattooApointment(int tattooID, string title, string description,
            int customerID, int artistID, DateTime date, TattooSize size, TattooStyle style, TattooColors colors)
        {
            // The id must be positive; an unknown id makes GetTattooApointment throw
            // InvalidOperationException.
            ValidState.Requires<ArgumentNullException> (tattooID > 0);

            CustomerManagementService customerService = new CustomerManagementService();
            UserService userService = new UserService();
            TattooApointment apointment;

            using (Repository<TattooApointment, ApplicationContext> repository = new Repository<TattooApointment, ApplicationContext>())
            {
                apointment = GetTattooApointment(tattooID);
                apointment.Title = title;
                apointment.Description = description;
                apointment.Customer = customerService.GetCustomer(customerID);
                apointment.Artist = userService.GetTattooArtist(artistID);
                apointment.Date = date;
                apointment.Size = size;
                apointment.Style = style;
                apointment.Colors = colors;

                // The query matches any other tattoo of this artist that has a session on the same
                // calendar day and the same hour as the given date. Minutes are ignored, so 14:00
                // and 14:59 collide.
                int count = repository.GetByCriteria(tat => tat.Id != tattooID && tat.Artist.Id == artistID
                    && tat.Sessions.Count(session => session.Date.Date.Equals(date.Date) 
                    && session.Date.Hour.Equals(date.Hour)) > 0).Count();

                // The check runs before Edit and Save, so on a clash the exception is raised and
                // none of the new values are saved.
                if (count > 0)
                    throw new InvalidOperationException(String.Format("Já existe um atendimento marcado neste horário " +
                        "com o profissional {0}",
                        apointment.Artist.Name));

                repository.Edit(apointment);
                repository.Save();
            }

            return apointment;
        }

        #endregion

        #region Metodos Auxiliares

        /// <summary>
        /// Recupera o atendimento armazenado no banco.
        /// </summary>
        public Apointment GetApointment(int apointmentID)
        {
            // A positive id is required first; a missing row then raises InvalidOperationException
            // with the id in its message, so callers never receive null.
            ValidState.Requires<ArgumentNullException>(apointmentID > 0);

            Apointment apointment = null;

            Repository<Apointment, ApplicationContext> repository = new Repository<Apointment, ApplicationContext>();
            apointment = repository.GetById(apointmentID);

            ValidState.Requires<InvalidOperationException>(apointment != null,
                String.Format("Não foi possível encontrar a visita de id {0}.", apointmentID));

            return apointment;
        }

        /// <summary>
        /// Recupera a tatuagem armazenada no banco.
        /// </summary>
        public TattooApointment GetTattooApointment(int tattooApointmentID)
        {
            // Same guards as GetApointment: a positive id, then InvalidOperationException naming
            // the id when no tattoo matches.
            ValidState.Requires<ArgumentNullException>(tattooApointmentID > 0);

            TattooApointment apointment = null;

            Repository<TattooApointment, ApplicationContext> repository = new Repository<TattooApointment, ApplicationContext>();
            apointment = repository.GetById(tattooApointmentID);

            ValidState.Requires<InvalidOperationException>(apointment != null,
                String.Format("Não foi possível encontrar o agendamento de tatuagem de id {0}.", tattooApointmentID));

            return apointment;
        }

        /// <summary>
        /// Returns only plain visits, and returns an empty list when there are none.
        /// </summary>
        public List<Apointment> GetAllApointments()
        {
            List<Apointment> apointments = new List<Apointment>();

            using (Repository<Apointment, ApplicationContext> repository = new Repository<Apointment, ApplicationContext>())
            {
                // Every appointment, tattoos included, is loaded into memory before filtering.
                List<Apointment> apointmentsInRepository = repository.GetAll().ToList();

                foreach (Apointment app in apointmentsInRepository)
                {
                    // Tattoos are stored with the visits, so this type test keeps only entries
                    // that are not TattooApointment.
                    if (!(app is TattooApointment))
                        apointments.Add(app);
                }
            }

            return apointments;
        }

        public List<TattooApointment> GetAllTattooApointments()
        {
            // The null start value is replaced by the list that ToList builds, which is empty when
            // there are no tattoos.
            List<TattooApointment> apointments = null;

            using (Repository<TattooApointment, ApplicationContext> repository = new Repository<TattooApointment, ApplicationContext>())
            {
                apointments = repository.GetAll().ToList();                
            }

            return apointments;
        }

        #endregion
    }
}
