/*
 * Gives the AccountController actions their IAccountService, received through the constructor.
 */
using CalveFen.Auth.Application.Interfaces;

namespace CalveFen.Auth.API.Controllers
{
    public partial class AccountController
    {
        private readonly IAccountService _service;

        public AccountController(IAccountService service)
        {
            _service = service;
        }
    }
}
