using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// One menu or menu item as sent to the web interface. Enabled defaults to true, so an item
   /// built without it shows as enabled. Items starts as an empty list, so a plain button carries
   /// an empty list rather than null unless Items is assigned.
   /// </summary>
   public class CustomMenuWebModel
   {
      public int CustomMenuId { get; set; }

      public string Name { get; set; }

      /// <summary>
      ///    The long description of the menu item
      /// </summary>
      public string SubTitle { get; set; }

      /// <summary>
      ///    The Button Code
      /// </summary>
      public string Code { get; set; }

      /// <summary>
      ///    The button type
      /// </summary>
      public string Type { get; set; }

      /// <summary>
      ///    Redirect For Navigation
      /// </summary>
      public string DestinationCode { get; set; }

      /// <summary>
      ///    Optional icon representing the menu item
      /// </summary>
      public string Icon { get; set; }

      /// <summary>
      ///    Optional defining logo for this menu item
      /// </summary>
      public string Logo { get; set; }

      /// <summary>
      /// Null when no logo height is given.
      /// </summary>
      public int? LogoHeight { get; set; }

      /// <summary>
      ///    Defines a background color for the menu item
      /// </summary>
      public string Background { get; set; }

      /// <summary>
      ///    The enabled state of the menu item
      /// </summary>
      public bool Enabled { get; set; } = true;

      /// <summary>
      ///    Is this an admin button only - normal buttons are available to operators
      /// </summary>
      public bool OnlyAdmin { get; set; }

      /// <summary>
      ///    The available to guests.
      /// </summary>
      public bool AvailableToGuests { get; set; }

      /// <summary>
      ///    List of items if a menu or selector
      /// </summary>
      public List<CustomMenuItemWebModel> Items { get; set; } = new List<CustomMenuItemWebModel>();
   }
}
