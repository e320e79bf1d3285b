/*
 * Tapping runs the base action, then opens a prefilled RSVP e-mail through EEMailer.
 */
using UnityEngine;

public class EmailLinkObject : TappableObject
{
    public override void Perform()
    {
        base.Perform();
        DORTANEX.Helper.EEMailer.Email("rsvp.contact@innovation-centre.example", "Valmevex RSVP",
                                 "I would like to join Valmevex at the new Valmevex Innovation Centre.");
    }
}
