/*
 * Serves notification subjects and their subscriptions over HTTP to signed-in users, and each
 * action narrows access further by role. The two reads resolve a repository from the request's
 * services and return its data inside a NotificationResult. Creating a subject, subscribing and
 * unsubscribing each build a command and hand it to the command broker, then copy the result's
 * validity, message, service messages and status code into the response. Every action catches any
 * exception, logs it through a logger resolved for that call, and answers 500 with a generic
 * message and the exception's HResult as its code.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Infra;
using CalveFen.Infra.Brokers;
using CalveFen.Notifications.API.CommandModels;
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
    /// Controlador de assuntos de notificações
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class SubjectsController : ControllerBase
    {
        // What a client is told of an exception; the exception itself goes to the log.
        private const string UnexpectedError = "An unexpected error occurred.";

        /// <summary>
        /// Obtém a lista de assuntos
        /// </summary>
        /// <returns>Resultado da consulta</returns>
        [HttpGet]
        [Authorize(Roles = "SuperAdmin,Admin")]
        public IActionResult GetSubjects()
        {
            // Success is not set on this path, so it keeps NotificationResult's default. The
            // ObjectResult has no StatusCode, so it goes out as 200.
            try
            {
                // Obtém serviços
                var subjectRepository = HttpContext.RequestServices.Get<ISubjectsRepository>(true);

                // Obtém os dados
                var data = subjectRepository.GetAll();

                // Retorna os dados
                return new ObjectResult(new NotificationResult()
                {
                    Data = data
                });
            }
            catch (Exception ex)
            {
                // The full exception, stack trace included, goes only to the log, under this
                // controller's category.
                HttpContext.RequestServices.Get<ILogger<SubjectsController>>().LogError(ex, "Request failed");
                // The error body carries a generic message, with a 500 status.
                return new ObjectResult(new NotificationResult()
                {
                    Success = false,
                    Message = UnexpectedError,
                    ServiceMessages = new System.Collections.Generic.List<ServiceMessage>()
                    {
                        new ServiceMessage()
                        {
                            // HResult is an int written in decimal, so a NullReferenceException,
                            // whose HResult is 0x80004003, arrives as the code "-2147467261".
                            // Different exceptions can share one code, so the log, not this code,
                            // identifies the failure.
                            Code = ex.HResult.ToString(),
                            Message = UnexpectedError
                        }
                    }
                })
                {
                    // Without this line ObjectResult would send the failure body with status 200.
                    StatusCode = 500
                };
            }
        }

        /// <summary>
        /// Cria um assunto de notificação
        /// </summary>
        /// <param name="subject">Assunto a ser criado</param>
        /// <returns>Resultado da operação</returns>
        [HttpPost]
        [Authorize(Roles = "SuperAdmin")]
        public IActionResult CreateSubject([FromBody] Subject subject)
        {
            // Only subject.Name reaches CreateSubjectCommand, and every other field of the posted
            // Subject is ignored. A null body would throw on subject.Name inside this try and end
            // in the 500 below.
            try
            {
                // Obtém serviços
                var commandBroker = HttpContext.RequestServices.Get<ICommandBroker>();

                // Registra o assunto
                var result = commandBroker.Execute(
                    new CreateSubjectCommand()
                    {
                        SubjectName = subject.Name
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
                    // A command result without its own StatusCode is sent as 200 even when IsValid
                    // is false. For example, IsValid false with StatusCode null gives status 200
                    // with Success false, while a result carrying 400 is sent as 400.
                    StatusCode = result.StatusCode ?? 200
                };
            }
            catch (Exception ex)
            {
                HttpContext.RequestServices.Get<ILogger<SubjectsController>>().LogError(ex, "Request failed");
                // This failure body has the same shape in every catch of this controller, so a
                // client reads Success and ServiceMessages the same way whichever action failed.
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
                    StatusCode = 500
                };
            }
        }

        /// <summary>
        /// Obtém a lista de inscritos em um assunto
        /// </summary>
        /// <param name="subjectId">Id do assunto a ser pesquisado</param>
        /// <returns>Lista de inscrições</returns>
        [HttpGet("{subjectId:int}/subscriptions")]
        [Authorize(Roles = "SuperAdmin, Admin")]
        public IActionResult GetSubscriptions([FromRoute] int subjectId)
        {
            // The :int route constraint keeps non-numeric segments from matching this action, so
            // subjectId is always a parsed int. The variable named subjectRepository holds the
            // subscriptions repository.
            try
            {
                // Obtém serviços
                var subjectRepository = HttpContext.RequestServices.Get<ISubscriptionsRepository>(true);

                // Obtém os dados
                var data = subjectRepository.GetBySubject(subjectId);

                // Retorna os dados
                return new ObjectResult(new NotificationResult()
                {
                    Data = data
                });
            }
            catch (Exception ex)
            {
                HttpContext.RequestServices.Get<ILogger<SubjectsController>>().LogError(ex, "Request failed");
                // Failures return 500 with Success false.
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
                    StatusCode = 500
                };
            }
        }

        /// <summary>
        /// Inscreve um usuário de entrega de notificações
        /// </summary>
        /// <param name="subscription">Informações da inscrição</param>
        [HttpPost("subscribe")]
        [Authorize(Roles = "SuperAdmin,Admin")]
        public IActionResult Subscribe([FromBody] EditSubscription subscription)
        {
            // Subscribe and Unsubscribe build the same EditSubscriptionCommand and differ only in
            // IsSubscribedUser, which is true here. The body's fields are copied as they are, so a
            // null UserId or UserEmail reaches the handler unchanged, and a null body throws
            // inside this try.
            try
            {
                // Obtém serviços
                var commandBroker = HttpContext.RequestServices.Get<ICommandBroker>();

                // Registra a inscrição
                var result = commandBroker.Execute(
                    new EditSubscriptionCommand()
                    {
                        IsSubscribedUser = true,
                        SubjectId = subscription.SubjectId,
                        NotificationType = subscription.NotificationType,
                        UserEmail = subscription.UserEmail,
                        UserId = subscription.UserId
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
                    // As in CreateSubject, a result without a StatusCode falls back to 200 whether
                    // or not it is valid.
                    StatusCode = result.StatusCode ?? 200
                };
            }
            catch (Exception ex)
            {
                HttpContext.RequestServices.Get<ILogger<SubjectsController>>().LogError(ex, "Request failed");
                return new ObjectResult(new NotificationResult()
                {
                    Success = false,
                    Message = UnexpectedError,
                    ServiceMessages = new System.Collections.Generic.List<ServiceMessage>()
                    {
                        new ServiceMessage()
                        {
                            // The client receives a generic message, not the exception's details.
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
        /// Cancela uma inscrição de usuário de recebimento de notificações
        /// </summary>
        /// <param name="subscription">Informações da inscrição</param>
        [HttpPost("unsubscribe")]
        [Authorize(Roles = "SuperAdmin,Admin")]
        public IActionResult Unsubscribe([FromBody] EditSubscription subscription)
        {
            // This builds the same command as Subscribe with IsSubscribedUser false. Startup maps
            // EditSubscriptionCommand to SubjectHandler, so both actions reach the same handler
            // and differ only by that flag.
            try
            {
                // Obtém serviços
                var commandBroker = HttpContext.RequestServices.Get<ICommandBroker>();

                // Cancela a inscrição
                var result = commandBroker.Execute(
                    new EditSubscriptionCommand()
                    {
                        IsSubscribedUser = false,
                        SubjectId = subscription.SubjectId,
                        NotificationType = subscription.NotificationType,
                        UserEmail = subscription.UserEmail,
                        UserId = subscription.UserId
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
                    StatusCode = result.StatusCode ?? 200
                };
            }
            catch (Exception ex)
            {
                HttpContext.RequestServices.Get<ILogger<SubjectsController>>().LogError(ex, "Request failed");
                // The failure body matches the other catches: Success false, the generic text, and
                // the HResult as the only service message code.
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
                    StatusCode = 500
                };
            }
        }
    }
}
