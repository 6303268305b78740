namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
   /// <summary>
   /// A maintenance payment on the return, keyed by its number.
   /// </summary>
   public class Underholdsbidrag : Skema
   {
      public string UnderholdsbidragsNummer { get; set; }
   }
}
