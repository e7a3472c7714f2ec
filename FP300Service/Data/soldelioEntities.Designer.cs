namespace FP300Service.Data
{
    using System.Data.Entity;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;
    
    public partial class soldelioEntities : DbContext
    {
        public soldelioEntities()
            : base("name=soldelioEntities")
        {

        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<Q_yazarkasa> Q_yazarkasa { get; set; }
        public virtual DbSet<Q_yazarkasa_dep> Q_yazarkasa_dep { get; set; }
        public virtual DbSet<Q_Yazarkasa_total> Q_Yazarkasa_total { get; set; }
        public virtual DbSet<Q_YazarkasaBankalar> Q_YazarkasaBankalar { get; set; }
    }
}
