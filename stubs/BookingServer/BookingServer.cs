// Stand-in for the booking API that the app calls (https://booking.transit.example/api/), which can't
// be had here. A small working server on 127.0.0.1 with its state in memory: a few stops and their
// daily trips, users, bookings and enquiries. Every reply is computed from the request and the
// stored state, in the shapes the app's own models read. A refusal the app shows is HTTP 200 with
// status false and a msg; a body it can't read gets 400 with a msg.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace JalsaNo.BookingServer
{
    public class BookingServer
    {
        const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        const int SeatsPerBus = 40;
        const string BusType = "Air Conditioned";
        static readonly string[] Stops = { "Lahore", "Islamabad", "Multan", "Faisalabad" };
        static readonly int[] DepartureHours = { 8, 14, 21 };

        class User
        {
            public int Id;
            public string Fname, Lname, Phone, Cnic, Email, Password, Created, Updated;
        }

        class Trip
        {
            public int Id;
            public int From, To;
            public DateTime Start;
            public HashSet<int> Booked = new HashSet<int>();
        }

        class Booking
        {
            public int Id;
            public string Pnr, UserId, Gender, PaymentMethod, PaymentStatus = "0", SeatStatus = "1", Created;
            public Trip Trip;
            public List<int> Seats;
            public decimal Price;
        }

        readonly object gate = new object();
        readonly List<User> users = new List<User>();
        readonly Dictionary<(int, int, DateTime), Trip> tripsByDeparture = new Dictionary<(int, int, DateTime), Trip>();
        readonly List<Trip> trips = new List<Trip>();
        readonly List<Booking> bookings = new List<Booking>();
        readonly List<object> enquiries = new List<object>();
        readonly Random random = new Random();

        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// The server with its routes under /api/; the address comes from --urls.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var server = new BookingServer();
            WebApplication app = WebApplication.CreateBuilder(args).Build();
            app.MapGet("/api/locations", () => server.Locations());
            server.Post(app, "register", server.Register);
            server.Post(app, "login", server.Login);
            server.Post(app, "forgot_password", server.ForgotPassword);
            server.Post(app, "change_password", server.ChangePassword);
            server.Post(app, "update_user", server.UpdateUser);
            server.Post(app, "enquiry", server.Enquiry);
            server.Post(app, "search", server.Search);
            server.Post(app, "view_seat", server.ViewSeat);
            server.Post(app, "booking", server.Book);
            server.Post(app, "ticket_cancel", server.CancelTicket);
            app.MapPost("/api/my_trips", async (HttpRequest request) =>
            {
                if (!request.HasFormContentType)
                {
                    return Results.BadRequest(new { status = false, msg = "Send user_id as a form field" });
                }
                IFormCollection form = await request.ReadFormAsync();
                return server.MyTrips(form["user_id"].ToString());
            });
            return app;
        }

        /// <summary>
        /// A JSON route: the body is read under the lock and handed on; a body that isn't a JSON
        /// object gets 400.
        /// </summary>
        void Post(WebApplication app, string name, Func<JsonElement, IResult> handle)
        {
            app.MapPost("/api/" + name, async (HttpRequest request) =>
            {
                JsonElement body;
                try
                {
                    using (JsonDocument document = await JsonDocument.ParseAsync(request.Body))
                    {
                        body = document.RootElement.Clone();
                    }
                }
                catch (JsonException)
                {
                    return Results.BadRequest(new { status = false, msg = "The body is not JSON" });
                }
                if (body.ValueKind != JsonValueKind.Object)
                {
                    return Results.BadRequest(new { status = false, msg = "The body is not a JSON object" });
                }
                lock (gate)
                {
                    return handle(body);
                }
            });
        }

        static string Text(JsonElement body, string name)
        {
            if (!body.TryGetProperty(name, out JsonElement value))
            {
                return null;
            }
            switch (value.ValueKind)
            {
                case JsonValueKind.String: return value.GetString();
                case JsonValueKind.Number: return value.GetRawText();
                default: return null;
            }
        }

        static IResult Refuse(string msg) => Results.Json(new { status = false, msg });

        static string Now() => DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);

        static string Route(Trip trip) => Stops[trip.From] + " - " + Stops[trip.To];

        static int RouteId(Trip trip) => trip.From * 10 + trip.To;

        static string IdNo(Trip trip) => "T" + trip.Id.ToString("D5", CultureInfo.InvariantCulture);

        static string Fare(Trip trip) => (500 + 300 * Math.Abs(trip.From - trip.To)).ToString(CultureInfo.InvariantCulture);

        static int Hours(Trip trip) => 2 + 2 * Math.Abs(trip.From - trip.To);

        static string AllSeats() => string.Join(",", Enumerable.Range(1, SeatsPerBus));

        IResult Locations()
        {
            return Results.Json(new
            {
                status = true,
                data = Stops.Select((name, i) => new { id = i + 1, name, description = name + " terminal", status = "1" }),
                msg = ""
            });
        }

        object LoginData(User user) => new
        {
            id = user.Id.ToString(CultureInfo.InvariantCulture),
            fname = user.Fname,
            lname = user.Lname,
            username = user.Fname + " " + user.Lname,
            email = user.Email,
            phone = user.Phone,
            cnic = user.Cnic,
            status = "1",
            created_at = user.Created,
            updated_at = user.Updated
        };

        IResult AsLogin(User user, string msg) => Results.Json(new { status = true, msg, data = LoginData(user) });

        User FindUser(string userId) => users.FirstOrDefault(u => u.Id.ToString(CultureInfo.InvariantCulture) == userId);

        IResult Register(JsonElement body)
        {
            string[] fields = { "fname", "lname", "phone", "cnic", "password", "email" };
            string missing = fields.FirstOrDefault(f => string.IsNullOrEmpty(Text(body, f)));
            if (missing != null)
            {
                return Refuse("The " + missing + " field is required");
            }
            string phone = Text(body, "phone");
            if (users.Any(u => u.Phone == phone))
            {
                return Refuse("The phone " + phone + " is already registered");
            }
            var user = new User
            {
                Id = users.Count + 1,
                Fname = Text(body, "fname"),
                Lname = Text(body, "lname"),
                Phone = phone,
                Cnic = Text(body, "cnic"),
                Email = Text(body, "email"),
                Password = Text(body, "password"),
                Created = Now()
            };
            user.Updated = user.Created;
            users.Add(user);
            return Results.Json(new
            {
                status = true,
                msg = "Registered successfully",
                data = new
                {
                    fname = user.Fname,
                    lname = user.Lname,
                    username = user.Fname + " " + user.Lname,
                    phone = user.Phone,
                    email = user.Email,
                    cnic = user.Cnic,
                    status = 1,
                    created_at = user.Created,
                    updated_at = user.Updated,
                    id = user.Id
                }
            });
        }

        IResult Login(JsonElement body)
        {
            User user = users.FirstOrDefault(u => u.Phone == Text(body, "phone"));
            if (user == null || user.Password != Text(body, "password"))
            {
                return Refuse("Wrong phone number or password");
            }
            return AsLogin(user, "Signed in");
        }

        IResult ForgotPassword(JsonElement body)
        {
            string phone = Text(body, "phone");
            User user = users.FirstOrDefault(u => u.Phone == phone);
            if (user == null)
            {
                return Refuse("No account has the phone " + phone);
            }
            user.Password = random.Next(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            user.Updated = Now();
            // In place of the SMS.
            Console.WriteLine("SMS to " + phone + ": your new password is " + user.Password);
            return Results.Json(new { status = true, msg = "A new password is sent to " + phone });
        }

        IResult ChangePassword(JsonElement body)
        {
            User user = FindUser(Text(body, "user_id"));
            string password = Text(body, "password");
            if (user == null)
            {
                return Refuse("No such user");
            }
            if (string.IsNullOrEmpty(password))
            {
                return Refuse("The password field is required");
            }
            user.Password = password;
            user.Updated = Now();
            return AsLogin(user, "Password changed");
        }

        IResult UpdateUser(JsonElement body)
        {
            User user = FindUser(Text(body, "user_id"));
            if (user == null)
            {
                return Refuse("No such user");
            }
            string[] fields = { "fname", "lname", "phone", "cnic" };
            string missing = fields.FirstOrDefault(f => string.IsNullOrEmpty(Text(body, f)));
            if (missing != null)
            {
                return Refuse("The " + missing + " field is required");
            }
            string phone = Text(body, "phone");
            if (users.Any(u => u != user && u.Phone == phone))
            {
                return Refuse("The phone " + phone + " is already registered");
            }
            user.Fname = Text(body, "fname");
            user.Lname = Text(body, "lname");
            user.Phone = phone;
            user.Cnic = Text(body, "cnic");
            user.Updated = Now();
            return AsLogin(user, "Profile updated");
        }

        IResult Enquiry(JsonElement body)
        {
            if (string.IsNullOrEmpty(Text(body, "email")) || string.IsNullOrEmpty(Text(body, "enquiry")))
            {
                return Refuse("The email and enquiry fields are required");
            }
            var enquiry = new
            {
                name = Text(body, "name"),
                email = Text(body, "email"),
                phone = Text(body, "phone"),
                enquiry = Text(body, "enquiry"),
                ip = "127.0.0.1",
                updated_at = Now(),
                created_at = Now(),
                id = enquiries.Count + 1
            };
            enquiries.Add(enquiry);
            return Results.Json(new { status = true, data = enquiry, msg = "Your enquiry is received" });
        }

        /// <summary>
        /// The trip that leaves at that time, made with the next id when first asked for.
        /// </summary>
        Trip TripAt(int from, int to, DateTime start)
        {
            if (!tripsByDeparture.TryGetValue((from, to, start), out Trip trip))
            {
                trip = new Trip { Id = trips.Count + 1, From = from, To = to, Start = start };
                tripsByDeparture.Add((from, to, start), trip);
                trips.Add(trip);
            }
            return trip;
        }

        object TripData(Trip trip) => new
        {
            id = trip.Id,
            id_no = IdNo(trip),
            fleet_registration_id = RouteId(trip).ToString(CultureInfo.InvariantCulture),
            trip_route_id = RouteId(trip).ToString(CultureInfo.InvariantCulture),
            start_date = trip.Start.ToString(DateFormat, CultureInfo.InvariantCulture),
            end_date = trip.Start.AddHours(Hours(trip)).ToString(DateFormat, CultureInfo.InvariantCulture),
            sold_ticket = trip.Booked.Count.ToString(CultureInfo.InvariantCulture),
            total_income = bookings.Where(b => b.Trip == trip && b.SeatStatus == "1").Sum(b => b.Price * b.Seats.Count).ToString(CultureInfo.InvariantCulture),
            total_expense = "0",
            total_fuel = "0",
            comment = (string)null,
            status = "1",
            fare = Fare(trip),
            approximate_time = Hours(trip) + " hours",
            name = Route(trip),
            start_point_name = Stops[trip.From],
            end_point_name = Stops[trip.To],
            stoppage = Stops[trip.From] + "," + Stops[trip.To],
            fleet_registration = new
            {
                id = RouteId(trip),
                reg_no = "BUS-" + RouteId(trip),
                fleet_type_id = "1",
                layout = "2-2",
                total_seat = SeatsPerBus.ToString(CultureInfo.InvariantCulture),
                seat_numbers = AllSeats(),
                ac_available = "1",
                status = "1"
            },
            trip_route = new
            {
                id = RouteId(trip),
                name = Route(trip),
                start_point_name = Stops[trip.From],
                end_point_name = Stops[trip.To],
                stoppage = Stops[trip.From] + "," + Stops[trip.To],
                approximate_time = Hours(trip) + " hours",
                status = "1"
            }
        };

        IResult Search(JsonElement body)
        {
            if (!DateTime.TryParseExact(Text(body, "date"), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                return Results.BadRequest(new { status = false, msg = "date must be " + DateFormat });
            }
            int from = Array.IndexOf(Stops, Text(body, "start_point"));
            int to = Array.IndexOf(Stops, Text(body, "end_point"));
            var found = new List<object>();
            if (from >= 0 && to >= 0 && from != to)
            {
                foreach (int hour in DepartureHours)
                {
                    found.Add(TripData(TripAt(from, to, date.Date.AddHours(hour))));
                }
            }
            return Results.Json(new { status = true, data = new { trips = found, type = BusType }, msg = found.Count + " buses found" });
        }

        IResult ViewSeat(JsonElement body)
        {
            Trip trip = trips.FirstOrDefault(t => t.Id.ToString(CultureInfo.InvariantCulture) == Text(body, "id"));
            if (trip == null)
            {
                return Refuse("No such trip");
            }
            return Results.Json(new
            {
                status = true,
                data = new
                {
                    stoppage = new[] { Stops[trip.From], Stops[trip.To] },
                    booked_seats = string.Join(",", trip.Booked.OrderBy(s => s)),
                    trip_assign = TripData(trip)
                },
                msg = ""
            });
        }

        IResult Book(JsonElement body)
        {
            Trip trip = trips.FirstOrDefault(t => t.Id.ToString(CultureInfo.InvariantCulture) == Text(body, "trip_assign_id_no"));
            if (trip == null)
            {
                return Results.Json(new { status = false, msg = "Booking failed", data = new[] { "No such trip" } });
            }
            var seats = new List<int>();
            foreach (string part in (Text(body, "seat_number") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (!int.TryParse(part, out int seat) || seat < 1 || seat > SeatsPerBus)
                {
                    return Results.Json(new { status = false, msg = "Booking failed", data = new[] { "There is no seat " + part } });
                }
                seats.Add(seat);
            }
            if (seats.Count == 0)
            {
                return Results.Json(new { status = false, msg = "Booking failed", data = new[] { "No seat chosen" } });
            }
            List<int> taken = seats.Where(trip.Booked.Contains).ToList();
            if (taken.Count > 0)
            {
                return Results.Json(new { status = false, msg = "Seat " + string.Join(", ", taken) + " is already booked", data = taken.Select(s => "Seat " + s + " is already booked").ToArray() });
            }
            var booking = new Booking
            {
                Id = bookings.Count + 1,
                Pnr = "PNR" + (bookings.Count + 1).ToString("D6", CultureInfo.InvariantCulture),
                UserId = Text(body, "user_id"),
                Trip = trip,
                Seats = seats,
                Price = decimal.Parse(Fare(trip), CultureInfo.InvariantCulture),
                Gender = Text(body, "gender"),
                PaymentMethod = Text(body, "payment_method"),
                Created = Now()
            };
            bookings.Add(booking);
            trip.Booked.UnionWith(seats);
            return Results.Json(new { status = true, msg = "Seats " + string.Join(", ", seats) + " are booked, your PNR is " + booking.Pnr, data = booking.Pnr });
        }

        IResult MyTrips(string userId)
        {
            var data = bookings.Where(b => b.UserId == userId).Select(b => new
            {
                id = b.Id,
                trip_route_id = RouteId(b.Trip).ToString(CultureInfo.InvariantCulture),
                fleet_registration_id = RouteId(b.Trip).ToString(CultureInfo.InvariantCulture),
                trip_assign_id_no = b.Trip.Id.ToString(CultureInfo.InvariantCulture),
                fleet_type_id = "1",
                user_id = b.UserId,
                id_no = IdNo(b.Trip),
                pnr = b.Pnr,
                boarding = Stops[b.Trip.From],
                price = b.Price.ToString(CultureInfo.InvariantCulture),
                total_seat = b.Seats.Count.ToString(CultureInfo.InvariantCulture),
                total_fare = (b.Price * b.Seats.Count).ToString(CultureInfo.InvariantCulture),
                seat_number = string.Join(", ", b.Seats),
                gender = b.Gender,
                payment_method = b.PaymentMethod,
                payment_status = b.PaymentStatus,
                seat_status = b.SeatStatus,
                status = "1",
                cancel_req = b.SeatStatus == "1" ? "0" : "1",
                booking_date = b.Trip.Start.ToString(DateFormat, CultureInfo.InvariantCulture),
                created_at = b.Created,
                updated_at = b.Created,
                trip_route = new { id = RouteId(b.Trip), name = Route(b.Trip), start_point_name = Stops[b.Trip.From], end_point_name = Stops[b.Trip.To] }
            });
            lock (gate)
            {
                return Results.Json(new { status = true, data = data.ToList(), msg = "" });
            }
        }

        IResult CancelTicket(JsonElement body)
        {
            string pnr = Text(body, "pnr")?.Trim();
            Booking booking = bookings.FirstOrDefault(b => b.Pnr == pnr && b.UserId == Text(body, "user_id"));
            if (booking == null)
            {
                return Refuse("You have no booking with the PNR " + pnr);
            }
            if (booking.SeatStatus != "1")
            {
                return Refuse("The ticket " + pnr + " is already cancelled");
            }
            booking.SeatStatus = "0";
            booking.PaymentStatus = "3";
            booking.Trip.Booked.ExceptWith(booking.Seats);
            decimal total = booking.Price * booking.Seats.Count;
            decimal refund = total * 0.8m;
            return Results.Json(new { status = true, msg = "Ticket " + pnr + " is cancelled: " + refund.ToString("0.##", CultureInfo.InvariantCulture) + " of " + total.ToString("0.##", CultureInfo.InvariantCulture) + " is refunded after the 20% deduction" });
        }
    }
}
