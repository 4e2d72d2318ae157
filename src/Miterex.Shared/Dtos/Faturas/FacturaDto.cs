/*
 * Display form of an invoice in which every field is a string. The Id, amount, date and type are
 * already converted to text, so formatting happens before this object is filled. Unlike FacturaDb,
 * it has no Message or Estado field.
 */
namespace Miterex.Shared.Dtos.Faturas;



    public class FacturaDto
    {
        /// <summary>
        /// A string here, while the matching FacturaDb.Id is an int.
        /// </summary>
        public string Id  { get; set; } =  string.Empty;
        public string Description  { get; set; } =  string.Empty;
        public string NomeUser { get; set; } =  string.Empty;
        public string Montante { get; set; } =  string.Empty;
        public string FotoUser { get; set; } =  string.Empty;
        public string CreatedAt { get; set; } =  string.Empty;
        public string NomeEntidade { get; set; } =  string.Empty;
        public string TransactionId { get; set; } = string.Empty;
         
        public string FotoEntidade { get; set; } = string.Empty;
        public string Referencia { get; set; } = string.Empty;
        public string Tipo { get; set; } = string.Empty;
    }
