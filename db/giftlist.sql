-- GiftList database for PostgreSQL. Run as the postgres superuser; safe to run again:
--   su postgres -c 'psql -v ON_ERROR_STOP=1 -d postgres' < db/giftlist.sql

-- Login roles: the program connects as the login the user types in.
DO $$
DECLARE
    login text[];
BEGIN
    FOREACH login SLICE 1 IN ARRAY ARRAY[['sa', 'sapass1'], ['giftuser2', 'giftpass2'],
                                         ['giftuser3', 'giftpass3'], ['giftuser4', 'giftpass4']] LOOP
        IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = login[1]) THEN
            EXECUTE format('CREATE ROLE %I', login[1]);
        END IF;
        EXECUTE format('ALTER ROLE %I LOGIN PASSWORD %L', login[1], login[2]);
    END LOOP;
END
$$;

SELECT 'CREATE DATABASE giftlist'
WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = 'giftlist')\gexec

\connect giftlist
SET client_min_messages = warning;

CREATE TABLE IF NOT EXISTS person (
    personid   integer PRIMARY KEY,
    personname varchar(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS category (
    categoryid   integer PRIMARY KEY,
    categoryname varchar(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS item (
    itemid      serial PRIMARY KEY,
    personid    integer NOT NULL REFERENCES person,
    categoryid  integer NOT NULL REFERENCES category,
    itemname    varchar(100) NOT NULL,
    itemprice   numeric(10,2) NOT NULL,
    description varchar(255)
);

-- One person for each login, in the order MainWindow gives their userKey (sa = 1, giftuser2 = 2, ...).
INSERT INTO person VALUES
    (1, 'Alice'), (2, 'Bob'), (3, 'Carol'), (4, 'Dave')
ON CONFLICT (personid) DO NOTHING;

-- Exactly 17 categories: SearchWindow appends "ALL" at index 17.
INSERT INTO category VALUES
    (1, 'Books'), (2, 'Clothing'), (3, 'Electronics'), (4, 'Games'), (5, 'Toys'), (6, 'Music'),
    (7, 'Movies'), (8, 'Sports'), (9, 'Outdoors'), (10, 'Kitchen'), (11, 'Home'), (12, 'Garden'),
    (13, 'Tools'), (14, 'Beauty'), (15, 'Jewelry'), (16, 'Art'), (17, 'Gift Cards')
ON CONFLICT (categoryid) DO NOTHING;

GRANT SELECT ON person, category TO sa, giftuser2, giftuser3, giftuser4;
GRANT SELECT, INSERT, DELETE ON item TO sa, giftuser2, giftuser3, giftuser4;
GRANT USAGE ON SEQUENCE item_itemid_seq TO sa, giftuser2, giftuser3, giftuser4;
