-- Prices of the tools a user can pick (toolname as ToolsEntities names it); reference data that no DAL method writes.
create table tool_prices (
    toolid serial primary key,
    toolname varchar(100) not null,
    label varchar(200) not null,
    price numeric(12, 2) not null default 0,
    orderno int not null default 0
);

insert into tool_prices (toolname, label, price, orderno) values
    ('IsWebsite', 'Website', 10.00, 1), ('IsFlyers', 'Flyers', 5.00, 2), ('IsUpdate', 'Updates', 5.00, 3),
    ('IsCoupon', 'Coupons', 5.00, 4), ('IsEventCalendar', 'Event Calendar', 5.00, 5), ('IsAutoSend', 'Auto Send', 5.00, 6),
    ('IsAppointmentCalendar', 'Appointment Calendar', 8.00, 7), ('IsSocialMedia_Analytics', 'Social Media Analytics', 8.00, 8),
    ('IsCustomDomain', 'Custom Domain', 3.00, 9), ('IsLiveChat', 'Live Chat', 12.00, 10), ('IsPhoneSupport', 'Phone Support', 15.00, 11),
    ('IsContactManager', 'Contact Manager', 6.00, 12), ('IsAccountSetup', 'Account Setup', 50.00, 13),
    ('IsCampaignSetup', 'Campaign Setup', 75.00, 14);
