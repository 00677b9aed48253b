/*
 * Maps a cart, its order lines, products with category and supplier, and orders to database tables
 * through Entity Framework 6. Each order line must point to a cart and a product by key, and may
 * also point to an order. The static constructor runs before the context is first used, so every
 * instance skips schema creation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ECommerceVersionFinal
{
    public class ECommerceFinalEntities : DbContext
    {
        static ECommerceFinalEntities()
        {
            // A null initializer stops Entity Framework from creating or checking the database, so
            // the existing tables must already match these classes.
            Database.SetInitializer<ECommerceFinalEntities>(null);
        }

        public DbSet<Panier> Panier { get; set; }
        public DbSet<LigneCommande> LigneCommande { get; set; }
        public DbSet<Produit> Produit { get; set; }
        public DbSet<Commande> Commande { get; set; }
    }

    public class Panier
    {
        public int Id { get; set; }
        /// <summary>
        /// This starts as an empty set, so lines can be added to a new cart without a null check.
        /// </summary>
        public virtual ICollection<LigneCommande> LigneCommande { get; set; } = new HashSet<LigneCommande>();
    }

    public class LigneCommande
    {
        public int Id { get; set; }
        public int quantite { get; set; }
        /// <summary>
        /// Because this is nullable, a line can be saved without an order, while its cart and
        /// product keys are required.
        /// </summary>
        public int? Com_Id { get; set; }
        public int Pan_Id { get; set; }
        public int Pro_Id { get; set; }
        /// <summary>
        /// The attribute ties this navigation to the Pan_Id column, not to a column name made by
        /// convention.
        /// </summary>
        [ForeignKey("Pan_Id")] public virtual Panier Panier { get; set; }
        [ForeignKey("Pro_Id")] public virtual Produit Produit { get; set; }
    }

    public class Produit
    {
        public int Id { get; set; }
        public string nom { get; set; }
        public virtual Categorie Categorie { get; set; }
        public virtual Fournisseur Fournisseur { get; set; }
    }

    public class Categorie
    {
        public int Id { get; set; }
        public string nom { get; set; }
    }

    public class Fournisseur
    {
        public int Id { get; set; }
        public string nom { get; set; }
    }

    public class Commande
    {
        public int Id { get; set; }
        public string User_Id { get; set; }
    }
}
