/*
 * Answers GET requests on /actuator/health with the fixed text OK, reading no other state.
 */
using Microsoft.AspNetCore.Mvc;

namespace Sysato.AspNetCore.Controllers
{
    public class AppController
    {
        [Route("/actuator/health")]
        [HttpGet]
        public string CheckHealth()
        {
            return "OK";
        }
    }
}
