namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
   /// <summary>
   /// A business's accounts on the return, keyed "id,SE number".
   /// </summary>
   public class Virksomhed : Skema
   {
      public string SeNummer { get; set; }
   }
}
