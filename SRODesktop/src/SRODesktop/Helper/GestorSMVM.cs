/*
 * Singleton that returns the salary amount in effect on a given date, using a fixed table of three
 * dated amounts; failures are logged, then rethrown.
 */
using System;
using System.Linq;

namespace SRODesktop.Helper
{
    public class GestorSMVM
    {
        private static readonly GestorSMVM _instance = new GestorSMVM();

        private GestorSMVM() { }

        public static GestorSMVM GetInstance
        {
            get { return _instance; }
        }

        public decimal Get(DateTime aDate)
        {
            try
            {
                var items = new[] {
                    new { Text = new DateTime(2018, 9, 1).ToString(), Value = (10700.00M).ToString() },
                    new { Text = new DateTime(2018, 12, 1).ToString(), Value = (11300.00M).ToString() },
                    new { Text = new DateTime(2019, 3, 1).ToString(), Value = (11900.00M).ToString() }};

                var smvmList = items.Select(s => new { FechaVigencia = DateTime.Parse(s.Text), Salario = decimal.Parse(s.Value) }).ToList();

                // Picks the latest effective date on or before aDate, e.g. 2019-01-15 gives
                // 2018-12-01; with no earlier entry, DefaultIfEmpty yields null, so MinValue
                // results.
                var aDateSMVM = smvmList.Where(x => x.FechaVigencia <= aDate).DefaultIfEmpty().Max(x => x != null ? x.FechaVigencia : DateTime.MinValue);
                var aSMVM = smvmList.Where(x => x.FechaVigencia == aDateSMVM).FirstOrDefault();

                // No entry has MinValue, so dates before the first entry return zero.
                return aSMVM != null ? aSMVM.Salario : 0.0M;
            }
            catch (Exception ex)
            {
                SL.GestorErrores.RegistrarErrorBLL(ex);
                throw;
            }
        }
    }
}
