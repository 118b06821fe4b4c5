/*
 * Client for the booking service's ticket, trip and account calls. Most methods of AccountService
 * build a URL from the BaseSevice root plus an action name and post a model with a new HttpClient,
 * as JSON or, for my_trips, as a form field. They parse the reply with Newtonsoft.Json into the
 * matching model, pause one second and return it. Caught exceptions, including a non-success
 * status raised by EnsureSuccessStatusCode, become a null result, except in GetBusesAsync, which
 * rethrows. ApiClient is a separate synchronous WebClient helper that returns error bodies as
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using JalsaNo.Model;
using JalsaNo.Model.Booking;
using JalsaNo.Model.Login;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using JalsaNo.Model.SignUp;
using JalsaNo.Model.Seates;
using System.Net.Http.Headers;
using JalsaNo.ViewModel.Booking;
using System.Net;
using System.Runtime.Serialization.Json;
using JalsaNo.ViewModel.Complaint;
using Acr.UserDialogs;
using JalsaNo.Model.MyTickets;
using JalsaNo.Views.Refund;
using JalsaNo.Views.UserProfile;
using JalsaNo.Views.ForgotPassword;

namespace JalsaNo.Services
{
    /// <summary>
    /// Holds no state of its own. The only shared values are BaseURL and SigninBaseURL, inherited
    /// from BaseSevice and read each time a call builds its URL, so changing them on an instance
    /// redirects every later call.
    /// </summary>
    public class AccountService : BaseSevice
    {
        /// <summary>
        /// The empty body still runs the BaseSevice constructor first, which replaces both roots
        /// when JALSANO_API is set.
        /// </summary>
        public AccountService()
        {

        }

        /// <summary>
        /// Posts the cancel model as JSON to BaseURL + "ticket_cancel" and returns the parsed
        /// ApiResponseModel, or null on any exception.
        /// </summary>
        public async Task<ApiResponseModel> CancelTicket(CancelTicketModel cancelTicketModel)
        {
            try
            {
                // This placeholder is always overwritten by the deserialized reply, so a body of
                // JSON null returns null, not this object.
                ApiResponseModel response = new ApiResponseModel();

                string url = GetBaseURL("ticket_cancel");

                // A new HttpClient is created and disposed for every call; no client is shared
                // between calls.
                using (var client = new HttpClient())
                {
                    // Default Newtonsoft settings are used, so the model's property names become
                    // the JSON keys exactly as declared.
                    var content = new StringContent(JsonConvert.SerializeObject(cancelTicketModel), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);
                    // Throws for any status outside 200–299. The catch below turns that into null,
                    // so callers get the same null for a server error as for a network failure.
                    httpResponse.EnsureSuccessStatusCode();
                    var stream = await httpResponse.Content.ReadAsStreamAsync();

                    using (StreamReader readStream = new StreamReader(stream))
                    {
                        string responseString = readStream.ReadToEnd();
                        response = JsonConvert.DeserializeObject<ApiResponseModel>(responseString);
                    }

                    // A fixed one-second pause after parsing. Every call here except GetLocations,
                    // SignUpAsync and UpdatePassword has it, so each adds at least a second.
                    await Task.Delay(1000);
                    return response;
                }

            }
            catch(Exception)
            {
                // Every exception ends here as null, so callers must null-check the result before
                // reading status or msg.
                return null;
            }
            
        }

        /// <summary>
        /// Same flow as CancelTicket, posting to "change_password".
        /// </summary>
        public async Task<ApiResponseModel> ChangePassword(ChangePasswordModel changePasswordModel)
        {
            try
            {
                ApiResponseModel response = new ApiResponseModel();

                string url = GetBaseURL("change_password");

                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(changePasswordModel), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);
                    httpResponse.EnsureSuccessStatusCode();
                    var stream = await httpResponse.Content.ReadAsStreamAsync();

                    using (StreamReader readStream = new StreamReader(stream))
                    {
                        string responseString = readStream.ReadToEnd();
                        response = JsonConvert.DeserializeObject<ApiResponseModel>(responseString);
                    }

                    await Task.Delay(1000);
                    return response;
                }

            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Same flow as CancelTicket, posting to "forgot_password".
        /// </summary>
        public async Task<ApiResponseModel> ForgotPassword(forgotPasswordModel forgotPasswordModel)
        {
            try
            {
                ApiResponseModel response = new ApiResponseModel();

                string url = GetBaseURL("forgot_password");

                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(forgotPasswordModel), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);
                    httpResponse.EnsureSuccessStatusCode();
                    var stream = await httpResponse.Content.ReadAsStreamAsync();

                    using (StreamReader readStream = new StreamReader(stream))
                    {
                        string responseString = readStream.ReadToEnd();
                        response = JsonConvert.DeserializeObject<ApiResponseModel>(responseString);
                    }

                    await Task.Delay(1000);
                    return response;
                }

            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Sends user_id as a form field rather than JSON to "my_trips" and parses the reply as
        /// MyTicketsModel.
        /// </summary>
        public async Task<MyTicketsModel> GetMyTickets(string userId)
        {
            try
            {
                MyTicketsModel response = new MyTicketsModel();

                var param = new Dictionary<string, string>
                {
                    { "user_id", userId },
                };

                using (var client = new HttpClient())
                {
                    var content = new FormUrlEncodedContent(param);
                    // The headers are cleared and Content-Type is added back, so the request
                    // carries exactly this media type.
                    content.Headers.Clear();
                    content.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    // No EnsureSuccessStatusCode follows, so the body of a non-success reply is
                    // still parsed as MyTicketsModel. Only a transport failure or a body that
                    // fails to parse reaches the catch.
                    var httpResponse = await client.PostAsync(GetBaseURL("my_trips"), content);
                    var stream = await httpResponse.Content.ReadAsStreamAsync();

                
                    using (StreamReader readStream = new StreamReader(stream))
                    {
                        string responseString = readStream.ReadToEnd();
                        response = JsonConvert.DeserializeObject<MyTicketsModel>(responseString);
                    }
                }
                    

                await Task.Delay(1000);
                return response;
            }
            catch(Exception)
            {
                return null;
            }
            

        }

        /// <summary>
        /// Same flow as CancelTicket, posting the complaint model to "enquiry".
        /// </summary>
        public async Task<ApiResponseModel> SendCompalint(ComplaintModelApi complaintModelApi)
        {
            try
            {
                ApiResponseModel response = new ApiResponseModel();

                string url = GetBaseURL("enquiry");

                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(complaintModelApi), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);

                    httpResponse.EnsureSuccessStatusCode();
                    var stream = await httpResponse.Content.ReadAsStreamAsync();
                    using (StreamReader readStream = new StreamReader(stream))
                    {
                        string responseString = readStream.ReadToEnd();
                        response = JsonConvert.DeserializeObject<ApiResponseModel>(responseString);

                    }

                    await Task.Delay(1000);

                    return response;
                }

            }
            catch(Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Posts the booking to "booking". The reply's data differs by outcome, so the body is
        /// parsed twice: first as ApiResponseModel only to read status, then into the shape that
        /// status implies. Example: {"status":false,"msg":"m","data":["A","B"]} returns status
        /// false, msg "m" and data "A".
        /// </summary>
        public async Task<BookingApiResponseModel> Booking(bookSeatModel bookSeatModel)
        {

            try
            {
                string url = GetBaseURL("booking");

                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(bookSeatModel), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);

                    httpResponse.EnsureSuccessStatusCode();

                    var streamResponse = await httpResponse.Content.ReadAsStreamAsync();
                    // Returned as-is when the first parse gives null, so a body of JSON null
                    // yields an empty model rather than null.
                    BookingApiResponseModel bookingApiResponse = new BookingApiResponseModel();
                    BookingApiResponseModelWithList bookingApiResponseWithList = new BookingApiResponseModelWithList();
                    ApiResponseModel bookingResponse = new ApiResponseModel();

                    using (StreamReader readStream = new StreamReader(streamResponse))
                    {
                        string responseString = readStream.ReadToEnd();
                        bookingResponse = JsonConvert.DeserializeObject<ApiResponseModel>(responseString);

                        if (bookingResponse != null)
                        {
                            if(bookingResponse.status == true)
                            {
                                // On true, the whole body is parsed directly as
                                // BookingApiResponseModel.
                                bookingApiResponse = JsonConvert.DeserializeObject<BookingApiResponseModel>(responseString);
                            }
                            else
                            {
                                // On false, data is read as a list of strings, and status and msg
                                // are copied across field by field.
                                bookingApiResponseWithList = JsonConvert.DeserializeObject<BookingApiResponseModelWithList>(responseString);

                                bookingApiResponse.status = bookingApiResponseWithList.status;
                                bookingApiResponse.msg = bookingApiResponseWithList.msg;
                                // Only the first message from the failure list is kept. An empty
                                // or missing list leaves data null, with status and msg kept.
                                bookingApiResponse.data = bookingApiResponseWithList.data?.FirstOrDefault<string>();

                            }
                        }
                    }

                    await Task.Delay(1000);
                    return bookingApiResponse;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Wraps the trip id in a seatid so the body is {"id": tripid}, posts it to "view_seat" and
        /// returns the parsed SeatesModel.
        /// </summary>
        public async Task<SeatesModel> GetSeates(int tripid)
        {
            try
            {
                seatid seat = new seatid();

                seat.id = tripid;

                string url = GetBaseURL("view_seat");

                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(seat), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);
                    SeatesModel seatesResponse = new SeatesModel();


                    httpResponse.EnsureSuccessStatusCode();

                    var stream = await httpResponse.Content.ReadAsStreamAsync();
                    using (StreamReader readStream = new StreamReader(stream))
                    {
                        string responseString = readStream.ReadToEnd();
                        seatesResponse = JsonConvert.DeserializeObject<SeatesModel>(responseString);
                    }

                    await Task.Delay(1000);
                    return seatesResponse;
                }
            }
            catch(Exception )
            {
                return null;
            }
            
        }
        
        public async Task<bool> UpdatePassword(UpdatePassword updatePassword)
        {
            return false;
        }

        /// <summary>
        /// Posts the profile fields to "update_user" and parses the reply with the login reply's
        /// shape, ResponseLoginModel; returns null on any exception.
        /// </summary>
        public async Task<ResponseLoginModel> UpdateUser(UpdateUser updateUser)
        {
            try
            {
                String url = GetBaseURL("update_user");

                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(updateUser), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);

                    ResponseLoginModel UpdateUserResponse = new ResponseLoginModel();

                    httpResponse.EnsureSuccessStatusCode();

                    var stream = await httpResponse.Content.ReadAsStreamAsync();
                    using (StreamReader readStream = new StreamReader(stream))
                    {
                        string responseString = readStream.ReadToEnd();
                          UpdateUserResponse = JsonConvert.DeserializeObject<ResponseLoginModel>(responseString);
                    }

                    await Task.Delay(1000);
                    return UpdateUserResponse;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a search request from the date and the two point names, posts it to "search" and
        /// returns the parsed BookingModel. The request type, BookingModelForResponse, differs from
        /// the returned type.
        /// </summary>
        public async Task<BookingModel> GetBusesAsync(DateTime date, string departure, string arrival)
        {
            try
            {
                BookingModelForResponse bookingModel = new BookingModelForResponse();

                // The invariant culture keeps the Gregorian calendar and Western digits whatever
                // the phone's culture.
                bookingModel.date = date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                bookingModel.start_point = departure;
                bookingModel.end_point = arrival;

                string url = GetBaseURL("search");

                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(bookingModel), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);

                    BookingModel BookingResponse = new BookingModel();

                    httpResponse.EnsureSuccessStatusCode();

                    var stream = await httpResponse.Content.ReadAsStreamAsync();
                    using (StreamReader readStream = new StreamReader(stream))
                    {
                        string responseString = readStream.ReadToEnd();
                        BookingResponse = JsonConvert.DeserializeObject<BookingModel>(responseString);
                    }

                    await Task.Delay(1000);
                    return BookingResponse;

                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged with its stack trace, so callers of this
                // method must catch HttpRequestException or Newtonsoft exceptions themselves.
                throw;
            }
            
        }

        /// <summary>
        /// GETs "locations", reads the body as a string and returns only its data collection; the
        /// reply's status and msg are not passed on.
        /// </summary>
        public async Task<ObservableCollection<Locations>> GetLocations()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    string url = GetBaseURL("locations");

                    HttpResponseMessage httpResponse = await client.GetAsync(url);

                    httpResponse.EnsureSuccessStatusCode();

                    string responseString = await httpResponse.Content.ReadAsStringAsync();
                    LocationsModel response = JsonConvert.DeserializeObject<LocationsModel>(responseString);
                    // A body that parses to null makes this dereference throw, and the catch turns
                    // that into null as well.
                    return response.data;
                }
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Posts the credentials to SigninBaseURL rather than BaseURL plus an action. With
        /// JALSANO_API set, that URL is the override root followed by "login".
        /// </summary>
        public async Task<ResponseLoginModel> Login(LoginModel loginModel)
        {
            try
            {
                String url =  GetBaseUrlForLogin();

                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(loginModel), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);

                    ResponseLoginModel SigninResponse = new ResponseLoginModel();

                    httpResponse.EnsureSuccessStatusCode();
                    var stream = await httpResponse.Content.ReadAsStreamAsync();
                    using (StreamReader readStream = new StreamReader(stream))
                    {
                        string responseString = readStream.ReadToEnd();
                        // Parsed into ResponseLoginModel, so a failed login still returns an
                        // object whose Status is false, provided the server answers with a 2xx
                        // status.
                        SigninResponse = JsonConvert.DeserializeObject<ResponseLoginModel>(responseString);
                    }
                    await Task.Delay(1000);
                    return SigninResponse;
                }
            }
            catch(Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Posts the sign-up model to "register" and reads the body straight into a string. There
        /// is no one-second pause here, and any exception returns null.
        /// </summary>
        public async Task<ResponseSignUpModel> SignUpAsync(SignUpModel signUpModel)
        {

            try
            {
                string url = GetBaseURL("register");

                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(signUpModel), Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, content);

                    httpResponse.EnsureSuccessStatusCode();

                    string responseString = await httpResponse.Content.ReadAsStringAsync();
                    ResponseSignUpModel SignUpResponse = JsonConvert.DeserializeObject<ResponseSignUpModel>(responseString);
                    return SignUpResponse;
                }
            }
            catch(Exception)
            {
                return null;
            }

        }
    }

    /// <summary>
    /// Synchronous helper built on WebClient: UploadString blocks the calling thread until the
    /// reply arrives.
    /// </summary>
    public static class ApiClient
    {
        /// <summary>
        /// method is the HTTP verb passed to UploadString, and data is the raw body sent as
        /// application/json; the reply body is returned as text.
        /// </summary>
        public static string PostAsync(string address, string method, string data)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                    return webClient.UploadString(address, method, data);
                }
            }
            catch (WebException ex)
            {
                // Adding the char ' ' appends one space. A message "M" with an error body "{...}"
                // therefore yields "M {...}".
                var message = ex.Message + ' ';
                if (ex.Response != null)
                {
                    using (var response = ex.Response)
                    {
                        using (var reader = new StreamReader(response.GetResponseStream()))
                        {
                            message += reader.ReadToEnd();
                            // A server error reply is returned like a normal reply string, so
                            // callers can tell the two apart only by inspecting the text.
                            return message;
                        }
                    }
                }
                // Only failures that carry no response at all, such as a refused connection or a
                // timeout, propagate to the caller.
                throw;
            }
        }
    }
}
