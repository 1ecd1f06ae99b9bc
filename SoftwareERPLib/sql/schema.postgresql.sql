-- PostgreSQL schema of SoftwareERPLib's tables, taken from the columns its data objects and
-- queries use. Keys are generated (the data objects never write ID). Money and percentages are
-- numeric: the data-object layer passes decimal values as decimal parameters, and it reads an
-- inserted row back by comparing every written value.

CREATE TABLE category (
    id bigserial PRIMARY KEY,
    name text
);

CREATE TABLE company (
    id bigserial PRIMARY KEY,
    name text,
    address text,
    additional_address text,
    telephone text,
    email text,
    site text,
    city text,
    state text,
    zip_code text,
    order_email_content text,
    order_email_subject text,
    renewal_email_content text,
    renewal_email_subject text,
    recovery_email_content text,
    recovery_email_subject text,
    warning_email_content text,
    warning_email_subject text,
    discount_message text,
    discount_min_value numeric,
    discount_percent numeric
);

CREATE TABLE vendor (
    id bigserial PRIMARY KEY,
    document_type integer,
    name text,
    contact_name text,
    country text,
    document text,
    address text,
    additional_address text,
    city text,
    state text,
    zip_code text,
    telephone text,
    password text,
    email text,
    comments text,
    kickback_directly numeric,
    kickback_indirect numeric
);

CREATE TABLE customer (
    id bigserial PRIMARY KEY,
    document_type integer,
    name text,
    contact_name text,
    country text,
    document text,
    address text,
    additional_address text,
    city text,
    state text,
    zip_code text,
    telephone text,
    password text,
    email text,
    vendor_id bigint
);

CREATE TABLE employee (
    id bigserial PRIMARY KEY,
    document_type integer,
    name text,
    contact_name text,
    country text,
    document text,
    address text,
    additional_address text,
    city text,
    state text,
    zip_code text,
    telephone text,
    password text,
    email text,
    theme text
);

CREATE TABLE product (
    id bigserial PRIMARY KEY,
    name text,
    small_description text,
    description text,
    price numeric,
    renew_price numeric,
    site text,
    category_id bigint,
    company_id bigint,
    license_period integer,
    license_params_required text,
    max_installed_copies integer,
    avaliation_period integer,
    old_product_id bigint,
    old_software_key text,
    active boolean,
    release_license_email_content text,
    release_license_email_subject text,
    contract text
);

CREATE TABLE bank_account (
    id bigserial PRIMARY KEY,
    description text,
    bank_number bigint,
    agency_number text,
    account_number text
);

CREATE TABLE paymant_type (
    id bigserial PRIMARY KEY,
    description text,
    string_config text,
    deadline integer,
    url_logo text,
    bank_account_id bigint
);

CREATE TABLE rel_company_paymant_type (
    id bigserial PRIMARY KEY,
    company_id bigint,
    paymant_type_id bigint
);

CREATE TABLE purchase (
    id bigserial PRIMARY KEY,
    old_purchase_id bigint,
    company_id bigint,
    customer_id bigint,
    vendor_id bigint,
    purchase_date timestamp,
    paymant_date timestamp,
    paymant_type_id bigint,
    total_value numeric,
    discount numeric,
    status integer,
    notified_incomplete_purchase boolean,
    notified_waiting_paymant boolean,
    start_email text,
    group_key text
);

CREATE TABLE rel_purchase_product (
    id bigserial PRIMARY KEY,
    purchase_id bigint,
    product_id bigint,
    price numeric,
    length integer,
    renew boolean
);

CREATE TABLE purchase_visanet (
    id bigserial PRIMARY KEY,
    purchase_id bigint,
    tid text,
    ars text,
    lr integer,
    parcels integer,
    captured boolean,
    capture_date timestamp
);

CREATE TABLE license (
    id bigserial PRIMARY KEY,
    customer_id bigint,
    purchase_id bigint,
    product_id bigint,
    activated boolean,
    start_date timestamp,
    expiration_date timestamp,
    last_access_date timestamp,
    license_params text
);

CREATE TABLE license_installed (
    id bigserial PRIMARY KEY,
    license_id bigint,
    security_key text,
    pc_name text
);

-- start_date is a date: SelectAvaliation adds a whole day to it (start_date + 1).
CREATE TABLE software_avaliation (
    id bigserial PRIMARY KEY,
    customer_id bigint,
    product_id bigint,
    email text,
    name text,
    city text,
    state text,
    telephone text,
    news_letter boolean,
    security_key text,
    download_date timestamp,
    start_date date,
    expiration_date timestamp,
    last_access_date timestamp
);

CREATE TABLE call_service (
    id bigserial PRIMARY KEY,
    customer_id bigint,
    category_id bigint,
    type integer,
    status integer,
    title text,
    email text,
    contact_name text,
    telephone text,
    create_date timestamp,
    estimate_finish_date timestamp,
    finish_date timestamp
);

CREATE TABLE call_interaction (
    id bigserial PRIMARY KEY,
    call_service_id bigint,
    direction integer,
    author text,
    content text,
    date timestamp
);
