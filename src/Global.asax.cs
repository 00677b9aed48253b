/*
 * At startup, this sends requests to the Panier controller's Index action by default. It also
 * saves one new cart, which all requests then share through a static field.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace ECommerceVersionFinal
{
    public class MvcApplication : HttpApplication
    {
        public static class GlobalVariables
        {
            public static bool Confirmer;
            public static Panier Panier;
        }

        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Panier", action = "Index", id = UrlParameter.Optional });
            var db = new ECommerceFinalEntities();
            // Saving here stores the cart in the database before any request uses the shared
            // instance.
            GlobalVariables.Panier = new Panier();
            db.Panier.Add(GlobalVariables.Panier);
            db.SaveChanges();
        }
    }
}
