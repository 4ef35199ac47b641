namespace EvneDor.Ribbit.PushNotifications
{
}
