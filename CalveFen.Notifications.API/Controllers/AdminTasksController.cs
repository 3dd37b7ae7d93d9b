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
using System.Linq;
using System.Security.Claims;

namespace CalveFen.Notifications.API.Controllers
{
    /// <summary>
    /// Controlador manipulador de tarefas administrativas
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Roles = "SuperAdmin")]
    public class AdminTasksController: ControllerBase
    {
        // What a client is told of an exception; the exception itself goes to the log.
        private const string UnexpectedError = "An unexpected error occurred.";

        /// <summary>
        /// Obtém uma lista de tarefas do usuário registradas
        /// </summary>
        /// <param name="page">Numero de páginas a serem puladas na busca</param>
        /// <param name="limit">Numero de entidades a serem consultadas</param>
        /// <param name="all">Se todas as tarefas devem ser retornadas (não apenas as não realizadas)</param>
        /// <returns>As tarefas buscadas</returns>
        [HttpGet]
        public IActionResult GetTasks([FromQuery] int page = 0,
                                      [FromQuery] int limit = 10,
                                      [FromQuery] bool all = false)
        {
            // Any exception is logged and becomes a 500 response with a generic message.
            try
            {
                // Stays an unexecuted query; ordering and paging are applied when the result is
                // serialized.
                IEnumerable<AdminTask> tasks = null;

                // Obtém serviços
                var taskRepository = HttpContext.RequestServices.Get<IAdminTasksRepository>();

                // Obtém os dados
                if (all)
                    tasks = taskRepository.GetAll(true, page + 1, limit);
                else
                    tasks = taskRepository.GetAll(false, page + 1, limit);

                // Retorna os dados
                return new ObjectResult(new NotificationResult()
                {
                    Success = true,
                    Data = tasks
                });
            }
            catch (Exception ex)
            {
                HttpContext.RequestServices.Get<ILogger<AdminTasksController>>().LogError(ex, "Request failed");
                // Like MarkDone, this handler sets an explicit 500 status.
                return new ObjectResult(new NotificationResult()
                {
                    Success = false,
                    Message = UnexpectedError,
                    ServiceMessages = new System.Collections.Generic.List<ServiceMessage>()
                    {
                        new ServiceMessage()
                        {
                            // HResult is sent as text so the code can be compared in the same
                            // string field that other service messages use.
                            Code = ex.HResult.ToString(),
                            Message = UnexpectedError
                        }
                    }
                })
                {
                    // Without this the error body would go out with the default 200 status.
                    StatusCode = 500
                };
            }
        }

        /// <summary>
        /// Marca uma tarefa como executada pelo administrador
        /// </summary>
        /// <param name="id">Id da tarefa</param>
        /// <returns>Atualiza uma entidade como resolvida</returns>
        [HttpPatch("markdone/{id}")]
        public IActionResult MarkDone([FromRoute] int id)
        {
            // Failures caught here return 500 with Success false; a command that fails keeps the
            // default status of ObjectResult, 200, with Success false.
            try
            {
                // Obtém serviços
                var commandBroker = HttpContext.RequestServices.Get<ICommandBroker>();

                // Executa o comando
                var result = commandBroker.Execute(new MarkTaskDoneCommand()
                {
                    TaskId = id
                });

                // Retorna o resultado
                return new ObjectResult(new NotificationResult()
                {
                    Success = result.IsValid,
                    Data = result,
                    Message = result.Message,
                    ServiceMessages = result.ServiceMessages
                });
            }
            catch (Exception ex)
            {
                HttpContext.RequestServices.Get<ILogger<AdminTasksController>>().LogError(ex, "Request failed");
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
