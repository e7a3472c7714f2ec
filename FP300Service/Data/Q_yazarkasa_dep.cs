/*
 * Entity for the Q_yazarkasa_dep table, exposed as a set on soldelioEntities.
 */
namespace FP300Service.Data
{
    using System;
    
    public partial class Q_yazarkasa_dep
    {
        public long ID_B { get; set; }
        public string DEPARTMENT { get; set; }
        public Nullable<double> kdv { get; set; }
        public string KSM { get; set; }
    }
}
