-- Kinds of places a place search can look for; reference data that no DAL method writes.
create table google_place_types (
    typeid serial primary key,
    typename varchar(200) not null,
    isactive boolean not null default true
);

insert into google_place_types (typename) values ('bakery'), ('cafe'), ('restaurant'), ('store');
