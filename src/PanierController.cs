/*
 * Serves the shopping-cart pages: listing carts, showing the current cart's order lines, editing a
 * line's quantity, deleting lines and confirming an order. The current cart lives in the
 * application-wide MvcApplication.GlobalVariables.Panier, which every request shares, and both
 * Details and Confirmer read its Id. Confirmer replaces that shared cart with a new saved one, so
 * each confirmation starts a fresh cart. All database work goes through one db context per
 * controller instance, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;


namespace ECommerceVersionFinal.Controllers
{
    public class PanierController : Controller
    {
        /// <summary>
        /// One context per controller instance; Confirmer replaces it, and Dispose releases
        /// whichever one is current.
        /// </summary>
        private ECommerceFinalEntities db = new ECommerceFinalEntities();


        /// <summary>
        /// Lists every cart in the database, not only the current one.
        /// </summary>
        public ActionResult Index()
        {
            return View(db.Panier.ToList());
        }

        /// <summary>
        /// Passage de variable globale a true liée pour la confirmation de la commande.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Confirmer()
        {
            // A fresh context tracks no entities, so the Find calls below read from the database
            // rather than returning entities the old context already held.
            db.Dispose();
            db = new ECommerceFinalEntities();
            ECommerceVersionFinal.MvcApplication.GlobalVariables.Confirmer = true;

            // Every line of the current cart gets Pan_Id 180 and is saved one at a time; if the
            // cart's Id is not found, Find yields null and this line throws.
            foreach (var l in db.Panier.Find(ECommerceVersionFinal.MvcApplication.GlobalVariables.Panier.Id).LigneCommande.ToList()) {
                l.Pan_Id = 180;
                db.Entry(l).State = EntityState.Modified;
                db.SaveChanges();
            }

            // The lines are moved first, so none still points at this cart when it is removed.
            Panier p = db.Panier.Find(ECommerceVersionFinal.MvcApplication.GlobalVariables.Panier.Id);
            
            db.Panier.Remove(p);
            db.SaveChanges();
            // The replacement cart goes into the shared global and is saved, so later requests use
            // it as the current cart.
            ECommerceVersionFinal.MvcApplication.GlobalVariables.Panier = new Panier();
            db.Panier.Add(ECommerceVersionFinal.MvcApplication.GlobalVariables.Panier);
            db.SaveChanges();
            
            // Categorie and Fournisseur are loaded eagerly, so the product view has them without
            // further queries.
            var produit = db.Produit.Include(prod => prod.Categorie).Include(prod => prod.Fournisseur);
            return View(produit.ToList());
        }


        /// <summary>
        /// Creation de la vue Details du Panier
        /// </summary>
        public ActionResult Details()
        {
            if (ECommerceVersionFinal.MvcApplication.GlobalVariables.Panier == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            // All order lines are loaded and then filtered in memory on the current cart's Id; for
            // example, with cart Id 7 only lines whose Pan_Id is 7 reach the view.
            List<LigneCommande> ligneCommandeList = db.LigneCommande.ToList();
            List<LigneCommande> new_ligneCommandeList = new List<LigneCommande>();
            
            foreach (var l in ligneCommandeList) {
                if(l.Pan_Id == ECommerceVersionFinal.MvcApplication.GlobalVariables.Panier.Id)
                    new_ligneCommandeList.Add(l);
            }
            return View(new_ligneCommandeList);
        }

        public ActionResult Create()
        {
            return View();
        }

        // POST: Panier/Create
        // Afin de déjouer les attaques par survalidation, activez les propriétés spécifiques auxquelles vous souhaitez vous lier. Pour 
        // plus de détails, consultez http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "Id")] Panier panier)
        {
            // Only Id is bound from the posted form.
            if (ModelState.IsValid)
            {
                db.Panier.Add(panier);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(panier);
        }
        
        /// <summary>
        /// GET form for one order line; the three lists feed dropdowns preselected with the line's
        /// current foreign keys.
        /// </summary>
        public ActionResult EditLine(int? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            LigneCommande lignecommande = db.LigneCommande.Find(id);
            if (lignecommande == null)
            {
                return HttpNotFound();
            }
            ViewBag.Com_Id = new SelectList(db.Commande, "Id", "User_Id", lignecommande.Com_Id);
            ViewBag.Pan_Id = new SelectList(db.Panier, "Id", "Id", lignecommande.Pan_Id);
            ViewBag.Pro_Id = new SelectList(db.Produit, "Id", "nom", lignecommande.Pro_Id);
            return View(lignecommande);
        }


        /// <summary>
        /// Same lookup and lists as the EditLine GET, but it renders the view named Edit2.
        /// </summary>
        public ActionResult Edit2(int? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            LigneCommande lignecommande = db.LigneCommande.Find(id);
            if (lignecommande == null)
            {
                return HttpNotFound();
            }
            ViewBag.Com_Id = new SelectList(db.Commande, "Id", "User_Id", lignecommande.Com_Id);
            ViewBag.Pan_Id = new SelectList(db.Panier, "Id", "Id", lignecommande.Pan_Id);
            ViewBag.Pro_Id = new SelectList(db.Produit, "Id", "nom", lignecommande.Pro_Id);
            return View(lignecommande);
        }

        // POST: Panier/EditLine/5
        // Afin de déjouer les attaques par survalidation, activez les propriétés spécifiques auxquelles vous souhaitez vous lier. Pour 
        // plus de détails, consultez http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditLine([Bind(Include = "Id,quantite")] LigneCommande lignecommande)
        {
            if (ModelState.IsValid)
            { 
                // Only Id and quantite are bound, so the stored row is loaded and just its
                // quantity is copied; its other columns stay as they were.
                LigneCommande ligneExistante = db.LigneCommande.Find(lignecommande.Id);
                if (ligneExistante == null)
                {
                    return HttpNotFound();
                }
                ligneExistante.quantite = lignecommande.quantite;
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // On invalid input the lists are rebuilt; Com_Id, Pan_Id and Pro_Id were not bound, so
            // they hold their default values here.
            ViewBag.Com_Id = new SelectList(db.Commande, "Id", "User_Id", lignecommande.Com_Id);
            ViewBag.Pan_Id = new SelectList(db.Panier, "Id", "Id", lignecommande.Pan_Id);
            ViewBag.Pro_Id = new SelectList(db.Produit, "Id", "nom", lignecommande.Pro_Id);
            return View(lignecommande);
        }


        public ActionResult Delete(int? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            LigneCommande lignecommande = db.LigneCommande.Find(id);
            if (lignecommande == null)
            {
                return HttpNotFound();
            }
            return View(lignecommande);
        }

        /// <summary>
        /// ActionName lets this POST share the Delete URL with the confirmation GET, whose
        /// signature would otherwise clash with this one.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            // The row is looked up again because it may have been removed since the confirmation
            // page was shown.
            LigneCommande lignecommande = db.LigneCommande.Find(id);
            if (lignecommande == null)
            {
                return HttpNotFound();
            }
            db.LigneCommande.Remove(lignecommande);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        protected override void Dispose(bool disposing)
        {
            // The context is released only when disposing managed resources.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
