/*
 * Plain data holder for a node: id, parent id, name, quantity and active flag, set one by one or
 * all through the constructor.
 */
namespace SL
{
    public class Nodo
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public int ParentId { get; set; }
        public int Cantidad { get; set; }
        public bool Activo { get; set; }
        public Nodo() { }
        public Nodo(int Id, string Nombre, int ParentId, int Cantidad, bool Activo)
        {
            this.Id = Id;
            this.Nombre = Nombre;
            this.ParentId = ParentId;
            this.Cantidad = Cantidad;
            this.Activo = Activo;
        }
    }
}
