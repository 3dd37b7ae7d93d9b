using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Infra;
using CalveFen.Infra.Brokers;
using CalveFen.Notifications.Application.Commands;
using CalveFen.Notifications.Data.Repositories;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Models;
using CalveFen.Notifications.Domain.ValueObjects;
using System;
using System.Security.Claims;

namespace CalveFen.Notifications.API.Controllers
{
    /// <summary>
    /// Controlador manipulador de notificações
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class NotificationsController : ControllerBase
    {
        // What a client is told of an exception; the exception itself goes to the log.
        private const string UnexpectedError = "An unexpected error occurred.";

        /// <summary>
        /// Obtém a lista de notificações de usuário em ordem de data
        /// </summary>
        /// <param name="page">Página inicial da busca</param>
        /// <param name="unseenOnly">Se somente notificações não vistas devem ser mostradas ou todas elas</param>
        /// <returns>Lista das notificações desse usuário</returns>
        [HttpGet]
        public IActionResult GetUserNotifications([FromQuery] int page = 0,
                                                 [FromQuery] bool unseenOnly = false)
        {
            // The page is passed straight through with a fixed size of 10 (page 0: all), and
            // unseenOnly keeps only the notifications not seen yet.
            try
            {
                // Obtém serviços
                var notificationsRepository = HttpContext.RequestServices.Get<INotificationsRepository>(true);

                // Obtém os dados
                var data = notificationsRepository.GetUserNotifications(
                    HttpContext.RequestServices.GetUserId(),
                    out _,
                    page,
                    unseenOnly
                );

                // Cria o resultado com base nos dados da consulta
                var result = new ObjectResult(
                    new NotificationResult()
                    {
                        Data = data
                    }
                );

                // Retorna a consulta
                return result;
            }
            catch (Exception ex)
            {
                HttpContext.RequestServices.Get<ILogger<NotificationsController>>().LogError(ex, "Request failed");
                // Errors reach the client with status 500 and Success false.
                return new ObjectResult(new NotificationResult()
                {
                    Success = false,
                    Message = UnexpectedError,
                    ServiceMessages = new System.Collections.Generic.List<ServiceMessage>()
                    {
                        new ServiceMessage()
                        {
                            // The exception HResult is returned as a decimal string, for example
                            // -2146233088.
                            Code = ex.HResult.ToString(),
                            Message = UnexpectedError
                        }
                    }
                })
                {
                    StatusCode = 500
                };
            }
        }

        /// <summary>
        /// Marca uma notificação de um evento como lida
        /// </summary>
        /// <param name="id">Id da notificação</param>
        /// <returns>Resposta do registro</returns>
        [HttpPut("markRead/{id}")]
        public IActionResult MarkRead(int id)
        {
            // The command does not carry a user id, so any filtering to the caller's own
            // notifications has to happen in the handler.
            try
            {
                // Obtém serviços
                var commandBroker = HttpContext.RequestServices.Get<ICommandBroker>();

                // Marca como lida
                var result = commandBroker.Execute(
                    new MarkNotificationReadCommand()
                    {
                        NotificationId = id
                    }
                );

                // Retorna o resultado
                return new ObjectResult(new NotificationResult()
                {
                    Success = result.IsValid,
                    Data = result,
                    Message = result.Message,
                    ServiceMessages = result.ServiceMessages
                })
                {
                    // Uses the result's own status code only when the broker returns a
                    // NotificationResult; in every other case, including a null code, the status
                    // is 200.
                    StatusCode = result.StatusCode ?? 200
                };
            }
            catch (Exception ex)
            {
                HttpContext.RequestServices.Get<ILogger<NotificationsController>>().LogError(ex, "Request failed");
                // A thrown exception produces 500 here, whereas a failure reported through
                // result.IsValid keeps the status chosen above.
                return new ObjectResult(new NotificationResult()
                {
                    Success = false,
                    Message = UnexpectedError,
                    ServiceMessages = new System.Collections.Generic.List<ServiceMessage>()
                    {
                        new ServiceMessage()
                        {
                            Code = ex.HResult.ToString(),
                            Message = UnexpectedError
                        }
                    }
                })
                {
                    // Explicit 500 separates a thrown exception from a validation failure, which
                    // keeps the status described above.
                    StatusCode = 500
                };
            }
        }

        /// <summary>
        /// Marca todas as notificações como lidas
        /// </summary>
        /// <returns>Resultado do registro</returns>
        [HttpPut("markAllRead")]
        public IActionResult MarkAllRead()
        {
            // The command has no fields, so which user's notifications are marked read depends on
            // how the handler finds the current user.
            try
            {
                // Obtém serviços
                var commandBroker = HttpContext.RequestServices.Get<ICommandBroker>();

                // Marca como lida
                var result = commandBroker.Execute(
                    new MarkAllNotificationReadCommand()
                    {
                    }
                );

                // Retorna o resultado
                return new ObjectResult(new NotificationResult()
                {
                    Success = result.IsValid,
                    Data = result,
                    Message = result.Message,
                    ServiceMessages = result.ServiceMessages
                })
                {
                    // Same fallback as MarkRead: 200 unless the result is a NotificationResult
                    // with a status code.
                    StatusCode = result.StatusCode ?? 200
                };
            }
            catch (Exception ex)
            {
                HttpContext.RequestServices.Get<ILogger<NotificationsController>>().LogError(ex, "Request failed");
                return new ObjectResult(new NotificationResult()
                {
                    Success = false,
                    Message = UnexpectedError,
                    ServiceMessages = new System.Collections.Generic.List<ServiceMessage>()
                    {
                        new ServiceMessage()
                        {
                            // The same HResult-to-string convention is used in every controller,
                            // so clients can parse it the same way everywhere.
                            Code = ex.HResult.ToString(),
                            Message = UnexpectedError
                        }
                    }
                })
                {
                    // Exceptions always produce 500, while a failed but handled command follows
                    // the result's status code.
                    StatusCode = 500
                };
            }
        }
    }
}
